using UnityEngine;
using Xunit;

/// <summary>Rules the game rests on: the save store across runs, and quick taps on the sliding UI.</summary>
public class RuleTests : RpgMapTest
{
	[Fact]
	public void TheNextRunReadsWhatSaveWroteAndNothingElse()
	{
		string path = Host.DataPath;
		SaveData.SetInt("LEVEL_1", 9);
		// Another data path stands for the next run: values never saved are gone, a missing key gives the default.
		Host.DataPath = path + "-next";
		Assert.Equal(7, SaveData.GetInt("LEVEL_1", 7));
		Host.DataPath = path;
		Assert.Equal(7, SaveData.GetInt("LEVEL_1", 7));

		SaveData.SetInt("LEVEL_1", 9);
		SaveData.SetFloat("TPX_1", 2.5f);
		SaveData.SetString("NOW_MAP_NAME_1", "み\tな\nと");
		SaveData.Save();
		Host.DataPath = path + "-next";
		Assert.Equal("no", SaveData.GetString("NOW_MAP_NAME_1", "no"));
		Host.DataPath = path;
		Assert.Equal(9, SaveData.GetInt("LEVEL_1", 0));
		Assert.Equal(2.5f, SaveData.GetFloat("TPX_1", 0f));
		Assert.Equal("み\tな\nと", SaveData.GetString("NOW_MAP_NAME_1", null));
		Assert.Equal("no", SaveData.GetString("SAVE_DATE_1", "no"));
	}

	[Fact]
	public void QuickTapsLeaveTheSlidingUiWhereTheLastMoveSendsIt()
	{
		C.items[0] = 1;
		C.itemFlag[0] = true;
		Map();
		OpenMenu();
		Vector3 tojiru = Find("ButtonTojiru").transform.localPosition;
		// The sub-menu is closed before its close button has slid in: the button comes back exactly.
		Tap("ButtonMenuDougu");
		Tap("ButtonTojiru");
		Host.Wait(0.5f);
		Assert.Equal(tojiru, Find("ButtonTojiru").transform.localPosition);

		// A message (full HP) dismissed and shown again before it has slid out: it stays on screen.
		Tap("ButtonMenuDougu");
		Tap("ItemButton0");
		Tap("ButtonItemUse");
		Host.Wait(0.3f);
		Tap("ButtonItemUse");
		Tap("ButtonItemUse");
		Host.Wait(0.5f);
		Assert.True(F.itemErrorMode);
		Assert.Equal(0f, Find("PanelEventText").transform.localPosition.x);
	}
}
