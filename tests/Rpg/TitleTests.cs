/*
 * Exercises the title flow of the role-playing example. Boot starts it from the boot scene and
 * runs it for the given seconds, sixteen by default, by which point the tests expect the title
 * menu. Tests write SaveData keys before Boot, directly or through Slot, because the title chooses
 * which buttons and slots to offer from those keys. From the first scene, the paths lead to the
 * story and map3, to a loaded slot's map, to the two sound-test scenes, and to the purchase
 * window.
 */
using System.IO;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>What the title screen does, in the example's scenes, started as the program starts them.</summary>
public class TitleTests : RpgMapTest
{
	/// <summary>
	/// The assembly of MapManager is passed so Host can find the example's components, and the wait
	/// length decides how far the logos and title have run.
	/// </summary>
	static void Boot(float seconds = 16f)
	{
		RpgScenes.Register();
		Host.Start("boot", typeof(MapManager).Assembly);
		Host.Wait(seconds);
	}

	static string Scene() { return SceneManager.GetActiveScene().name; }
	/// <summary>
	/// As the tests use them, source 0 plays music and source 1 plays sound effects.
	/// </summary>
	static AudioSource Sound(int i) { return Find("Managers").GetComponents<AudioSource>()[i]; }
	static NendAdBanner Banner() { return Find("NendAdBanner").GetComponent<NendAdBanner>(); }

	/// <summary>
	/// Every key gets the slot number appended, so Slot(2, 5, 9) writes NOW_MAP_NAME_2 as みなと2,
	/// NOW_MAP_NO_2 as 5 and LEVEL_2 as 9. The other keys take fixed values (12, 500, 2, 1, 4) that
	/// the load tests read back.
	/// </summary>
	static void Slot(int no, int mapNo, int level)
	{
		SaveData.SetString("SAVE_DATE_" + no, "2026/01/0" + no + "  10:00:00");
		SaveData.SetString("NOW_MAP_NAME_" + no, "みなと" + no);
		SaveData.SetInt("NOW_MAP_NO_" + no, mapNo);
		SaveData.SetInt("SHINKOUDO_" + no, 12);
		SaveData.SetInt("LEVEL_" + no, level);
		SaveData.SetInt("MAX_HP_" + no, 500);
		SaveData.SetInt("TEKI_BEAT7_" + no, 2);
		SaveData.SetInt("GAME_FLAG100_" + no, 1);
		SaveData.SetInt("ITEMS3_" + no, 4);
	}

	[Fact]
	public void FirstLaunchShowsLogosThenTitleAndMenuAndAReturnIsShort()
	{
		// Three seconds in, the first scene shows its first logo with the fade image off and no
		// menu yet.
		Boot(3f);
		Assert.Equal("first", Scene());
		Assert.False(Find("Managers/FadeImage").GetComponent<Image>().enabled);
		Assert.True(Alpha("sevenlogo") > 0.9f);
		Assert.False(Shown("PanelMenu"));
		Host.Wait(5f);
		Assert.True(Alpha("sevenlogo") < 0f);
		Assert.True(Alpha("yu3sevenlogo") > 0.9f);
		Host.Wait(8f);
		Assert.True(Alpha("titleImage") > 0.9f);
		Assert.True(Shown("PanelMenu/ButtonHajimekara"));
		Assert.True(Shown("ButtonIap"));
		foreach (string b in new[] { "ButtonTsudukikara", "ButtonTuyokute", "ButtonSoundTest", "ButtonAutoSave" }) Assert.False(Shown(b), b);
		Assert.False(Banner().hidden);
		Assert.Equal("bgm1", Sound(0).clip.name);

		// Loading first again skips the logos: after 2.5 s the menu is already shown and the logo
		// alpha is still 0.
		SceneManager.LoadScene("first");
		Host.Wait(2.5f);
		Assert.True(Shown("PanelMenu"));
		Assert.Equal(0f, Alpha("sevenlogo"));
	}

	[Fact]
	public void SavesUnlockTheirButtonsAndSlotsAndPaidHidesTheBanner()
	{
		Slot(2, 5, 9);
		Slot(11, 7, 3);
		SaveData.SetInt("SAVE_COUNTER", 1);
		SaveData.SetInt("CLEAR_COUNT", 1);
		SaveData.SetInt("AD_OFF", 1);
		Boot();
		foreach (string b in new[] { "ButtonTsudukikara", "ButtonTuyokute", "ButtonSoundTest", "ButtonAutoSave" }) Assert.True(Shown(b), b);
		Assert.True(Banner().hidden && Banner().paused);
		Assert.False(Shown("ButtonIap"));
		// Slot 1 was never written, so its button is disabled while slot 2's is enabled. In the
		// second row, SaveButton13 reads slot 3 in the strong-new-game test, so SaveButton12 is
		// slot 2 and SaveButton11 is the empty slot 1.
		Assert.False(Find("SaveButton1").GetComponent<Button>().enabled);
		Assert.True(Find("SaveButton2").GetComponent<Button>().enabled);
		Assert.False(Find("SaveButton11").GetComponent<Image>().enabled);
		Assert.True(Find("SaveButton12").GetComponent<Image>().enabled);
	}

	[Fact]
	public void NewGameTellsTheStoryThenStartsFreshInMap3()
	{
		Boot();
		// Level is raised after Boot only to show that starting a new game resets it to 1.
		C.level = 50;
		Tap("ButtonHajimekara");
		Assert.False(Shown("PanelMenu"));
		Host.Wait(5.5f);
		Assert.True(Alpha("story") > 0.9f);
		Assert.True(Alpha("titleImage") < 0f);
		Assert.False(Shown("ButtonHajimeru"));
		Host.Wait(5f);
		Tap("ButtonHajimeru");
		Assert.Equal(1, C.level);
		Assert.Equal(3, C.nowMapNo);
		Host.Wait(1f);
		Assert.True(Find("Managers/FadeImage").GetComponent<Image>().color.a > 0.4f);
		Assert.Equal("first", Scene());
		Host.Wait(1.1f);
		Assert.Equal("map3", Scene());
	}

	[Fact]
	public void ContinueShowsTheChosenSlotAndLoadsItAndAnEmptySlotOnlyBuzzes()
	{
		Slot(2, 5, 9);
		SaveData.SetInt("SAVE_COUNTER", 1);
		Boot();
		Tap("ButtonTsudukikara");
		Host.Wait(0.3f);
		Assert.Equal(0f, Find("SaveWindow").transform.localPosition.x, 3);

		// With no slot chosen, Load only plays se14 and keeps the window, leaving the level at 1.
		Tap("ButtonLoad");
		Assert.Equal("se14", Sound(1).clip.name);
		Assert.True(Shown("ButtonLoad"));
		Assert.Equal(1, C.level);

		Tap("SaveButton2");
		Assert.Equal("ノート2", Text("SaveWindow/Name"));
		Assert.Equal("2026/01/02  10:00:00", Text("SaveWindow/Date"));
		// These lines come straight from Slot(2, 5, 9): the map name, SHINKOUDO 12 as the page
		// count, and LEVEL 9.
		Assert.Equal("ほぞんばしょ ・・・ みなと2\nぼうやのにっき ・・・ 12ページめ\nみんなのせいちょう ・・・ 9", Text("SaveWindow/Data"));
		Tap("ButtonLoad");
		Assert.Equal(9, C.level);
		Assert.Equal(500, C.maxHp);
		Assert.True(C.gameFlag[100]);
		Assert.Equal(4, C.items[3]);
		Host.Wait(2.1f);
		Assert.Equal("map5", Scene());
	}

	[Fact]
	public void AutosaveButtonLoadsWhatTheAutosaveWrote()
	{
		CacheData c = CacheData.Entity;
		c.nowMapNo = 7;
		c.level = 3;
		c.tekiBeat[7] = 2;
		c.gameFlag[100] = true;
		c.nikki[5] = 9;
		c.soubi[1] = 4;
		SaveUse.writeSlot(11);
		// Refresh clears the cache after writeSlot(11), so every value checked after the tap must
		// come from slot 11.
		c.Refresh();
		Boot();
		Tap("ButtonAutoSave");
		Assert.Equal(3, c.level);
		Assert.Equal(2, c.tekiBeat[7]);
		Assert.True(c.gameFlag[100]);
		Assert.Equal(9, c.nikki[5]);
		Assert.Equal(4, c.soubi[1]);
		Host.Wait(2.1f);
		Assert.Equal("map7", Scene());
	}

	[Fact]
	public void StrongNewGameKeepsTheSlotsStatsAndBeatenEnemiesOnly()
	{
		Slot(3, 20, 40);
		SaveData.SetInt("CLEAR_COUNT", 1);
		Boot();
		Tap("ButtonTuyokute");
		Tap("SaveButton13");
		Assert.Contains("みなと3", Text("tuyokuteNewGame/Data"));
		Tap("ButtonStrongStart");
		// LEVEL, MAX_HP and TEKI_BEAT7 carry over from slot 3. GAME_FLAG100 and ITEMS3 do not, and
		// play starts in map3 rather than the slot's map 20.
		Assert.Equal(40, C.level);
		Assert.Equal(500, C.maxHp);
		Assert.Equal(2, C.tekiBeat[7]);
		Assert.False(C.gameFlag[100]);
		Assert.Equal(0, C.items[3]);
		Assert.True(C.gameFlag[329]);
		Host.Wait(2.1f);
		Assert.Equal("map3", Scene());
	}

	[Fact]
	public void PurchaseWindowOpensAndClosesAndOnlySuccessRemovesAds()
	{
		Boot();
		Tap("ButtonIap");
		Host.Wait(0.3f);
		Assert.Equal(0f, Find("iap").transform.localPosition.y, 3);
		Tap("ButtonIapClose");
		Host.Wait(0.3f);
		Assert.Equal(-1200f, Find("iap").transform.localPosition.y, 3);
		Assert.True(Shown("PanelMenu"));
		Assert.False(Banner().hidden);
		Assert.Equal(0, SaveData.GetInt("AD_OFF", 0));

		// With no store, a purchase fails.
		Tap("ButtonIapBuy");
		Assert.True(Shown("iap/PanelSippai"));
		Assert.False(Banner().hidden);
		Assert.Equal(0, SaveData.GetInt("AD_OFF", 0));
		((FirstManager)Object.FindObjectOfType(typeof(FirstManager))).kakinSeikou();
		// Calling kakinSeikou directly takes the success path that the failed store purchase never
		// reaches.
		Assert.True(Shown("iap/PanelSeikou"));
		Assert.True(Banner().hidden && Banner().paused);
		Assert.False(Shown("ButtonIap"));
		// SaveData writes key and value tab-separated to SaveData.txt in the data path.
		Assert.Contains("AD_OFF\t1", File.ReadAllLines(Path.Combine(Host.DataPath, "SaveData.txt")));
	}

	[Fact]
	public void SoundTestPlaysAPickedTrackThatBlinksSwitchesSidesAndReturns()
	{
		SaveData.SetInt("CLEAR_COUNT", 1);
		Boot();
		Tap("ButtonSoundTest");
		Host.Wait(0.6f);
		Assert.Equal("soundtrack-a", Scene());
		// Picking a track only names it: music stays bgm1 until ButtonPlay.
		Tap("Track2");
		Assert.Equal("bgm2", Text("MusicName"));
		Assert.Equal("bgm1", Sound(0).clip.name);
		Tap("ButtonPlay");
		Assert.Equal("bgm2", Sound(0).clip.name);
		Assert.True(Sound(0).isPlaying);
		Image track = Find("Track2").GetComponent<Image>();
		bool seen = track.enabled;
		// The playing track's image toggles within 0.35 s.
		Host.Wait(0.35f);
		Assert.NotEqual(seen, track.enabled);

		Tap("ButtonSideB");
		Host.Wait(0.6f);
		Assert.Equal("soundtrack-b", Scene());
		Assert.Equal("bgm6", Find("Track1").GetComponent<musicButton>().itemName);
		Tap("ButtonTitle");
		Host.Wait(1.1f);
		Assert.Equal("first", Scene());
		Host.Wait(2.1f);
		Assert.True(Shown("PanelMenu"));
		Assert.Equal("bgm1", Sound(0).clip.name);
	}

	[Fact]
	public void SiteButtonsOpenTheirAddresses()
	{
		Boot();
		Tap("ButtonKousikiSite");
		Tap("ButtonGarteriaSite");
		// Host.Urls keeps the opened addresses in tap order.
		Assert.Equal(new[] { "http://game-site.example/", "http://partner-studio.example/" }, Host.Urls);
	}

	[Fact]
	public void RewardedVideoIsUnsupportedAndGrantsNothing()
	{
		Boot();
		Tap("ButtonMovieAd");
		Assert.Contains("プラットフォームがUnityAdsに対応していません", Host.Log);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("ERROR"));
		Assert.Equal(0, SaveData.GetInt("AD_OFF", 0));
		Assert.False(Banner().hidden);
	}

	[Fact]
	public void SmallTestScriptsLogPressesFadeToScene1AndLogTheirNumber()
	{
		Boot(1f);
		SceneManager.LoadScene("test");
		Host.Step(2);
		Host.MouseDown(Vector3.zero);
		Host.Step();
		Host.MouseUp(Vector3.zero);
		Host.Step();
		Assert.Contains("グラフ:" + 0.26666668f, Host.Log);
		Assert.Contains("タップされた！", Host.Log);
		Assert.Contains("タップ終わった！", Host.Log);

		// The fade reaches Scene1, which is not a registered scene, so the load is logged as
		// failing and the test scene stays.
		Tap("ButtonFade");
		Host.Wait(1f);
		Assert.True(Find("Managers/FadeImage").GetComponent<Image>().color.a > 0.4f);
		Host.Wait(1.1f);
		Assert.Contains(Host.Log, l => l.Contains("Scene 'Scene1' couldn't be loaded"));
		Assert.NotNull(Find("ButtonFade"));
	}
}
