/*
 * Drives the role-playing example's map scene through a shared base class. Its constructor
 * refreshes the cached game state, and each test writes the fields it needs into C before calling
 * Map, which registers the scenes, starts a map scene and returns its MapManager. The helpers find
 * objects by name, read UI text and colour, and send taps, screen presses and joystick drags
 * through Host, stepping frames after each input so the scene reacts before the next assertion.
 * Counters such as F.tekidenai are set after Map so they start from a known number.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The example's scenes of the role-playing game, started as the program starts them, from a new game's state.</summary>
public abstract class RpgMapTest : HostTest
{
	protected static CacheData C { get { return CacheData.Entity; } }

	/// <summary>
	/// xUnit builds a fresh instance for every test, so C.Refresh runs before each test body and
	/// nothing written by one test carries into the next.
	/// </summary>
	protected RpgMapTest()
	{
		C.Refresh();
	}

	/// <summary>
	/// The scene name is "map" plus the number, so Map() starts map3 and Map(4) would start map4.
	/// The manager is then found by object name, and GetComponent throws if no such object exists.
	/// </summary>
	protected static MapManager Map(int no = 3)
	{
		RpgScenes.Register();
		Host.Start("map" + no, typeof(MapManager).Assembly);
		Host.Step(2);
		return Find("MapManager").GetComponent<MapManager>();
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// GameObject.Find returns only active objects, so Shown is false for both absent and
	/// deactivated objects, and Text and Alpha throw on either.
	/// </summary>
	protected static bool Shown(string name) { return Find(name) != null; }
	protected static string Text(string name) { return Find(name).GetComponent<Text>().text; }
	protected static float Alpha(string name) { return Find(name).GetComponent<Graphic>().color.a; }
	protected static FlagManager F { get { return FlagManager.Instance; } }

	protected static void Tap(string name)
	{
		// The button name is the assertion message, so a failed tap names its button, and the step
		// lets the click take effect before checks.
		Assert.True(Host.Tap(name), name);
		Host.Step();
	}

	/// <summary>A tap on the screen away from any button.</summary>
	protected static void TapScreen()
	{
		Host.MouseDown(Vector3.zero);
		Host.Step();
		Host.MouseUp(Vector3.zero);
		Host.Step();
	}

	/// <summary>Holds the stick at (x, y) of its radius for the given frames; (0, 0) releases it.</summary>
	protected static void Stick(float x, float y, int frames)
	{
		Joystick stick = Find("Joystick").GetComponent<Joystick>();
		// The drag is the requested fraction of the radius: (1, 0) drags a full radius right and
		// (0, 0.5) half a radius up. For (0, 0) the drag goes to the centre and Release follows
		// before the frames run.
		stick.Drag(new Vector2(x, y) * stick.radius);
		if (x == 0f && y == 0f) stick.Release();
		Host.Step(frames);
	}

	protected static void OpenMenu(string sub = null)
	{
		Tap("ButtonHiraku");
		if (sub != null) Tap("ButtonMenu" + sub);
	}
}

/// <summary>Entering a map, walking, the check prompt, the status menu, the ship and the HUD.</summary>
public class MapTests : RpgMapTest
{
	[Fact]
	public void EntryPlaysTheMapsMusicShowsPartyStatusAndIconsAndAutosavesButNotAfterALoad()
	{
		C.gameFlag[1] = true;
		C.gameVars[10] = 2;
		C.nowHp = 30;
		C.stGold = 1234;
		// Chained assignment sets all three flags, and the icon and status checks below look at
		// exactly these indices: 1, 0 and 2.
		C.toireikitai[1] = C.kazehiiteru[0] = C.doku[2] = true;
		MapManager m = Map();
		// Music plays on audio source 0. The same reference is read again after map4 loads, so
		// this source outlives the scene change.
		AudioSource music = Find("Managers").GetComponents<AudioSource>()[0];
		Assert.True(music.isPlaying);
		Assert.Equal("bgm2", music.clip.name);
		Assert.Equal(2, C.nowBgm);
		Assert.True(Shown("wakato") && Shown("npc") && !Shown("yuuko") && !Shown("MpArea"));
		Assert.Equal("なかま2", m.npcName.GetComponent<Text>().text);
		Assert.Equal("30/100", Text("TextHp"));
		Assert.Equal("おこづかい    1,234円", Text("TextOkodukai"));
		Assert.Equal("みんなのせいちょう ：1\nがんばったスタンプ：0 / 10", Text("TextLevel"));
		Assert.True(Find("ToileIcon1").GetComponent<Blinker>().enabled && Shown("KazeIcon0") && !Shown("ToileIcon0"));
		Assert.True(m.toileStatDisp[1].activeSelf && m.kazeStatDisp[0].activeSelf && m.dokuStatDisp[2].activeSelf);
		Assert.True(Shown("ButtonHiraku") && F.idouDekiru);
		// No phone held: its button is hidden from the map's start.
		Assert.False(Find("ButtonParsec").GetComponent<Button>().enabled);
		// Suffix 11 is the slot that ButtonAutoSave on the title loads, and entering map3 wrote
		// its name there.
		Assert.Equal("マップ3", SaveData.GetString("NOW_MAP_NAME_11", null));

		// A loaded game with nowBgm 0 fades the music out and is not autosaved.
		F.loadSitaFlag = true;
		C.nowBgm = 0;
		C.nowMapName = "x";
		UnityEngine.SceneManagement.SceneManager.LoadScene("map4");
		Host.Wait(0.5f);
		Assert.False(music.isPlaying);
		Assert.True(C.gameFlag[7]);
		// nowMapName was set to x before the load, so the unchanged stored name shows that no
		// write happened.
		Assert.Equal("マップ3", SaveData.GetString("NOW_MAP_NAME_11", null));
		// Leaving the map while the toilet icon blinked: its Blinker is disabled before its Image goes.
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void WalkingFacesClampsCountsUrgesAndEncountersAndHidesTheUiUntilItStops()
	{
		C.tpX = 30f;
		C.tpY = 39.3f;
		C.gaman[0] = 2;
		C.daiji[1] = true;
		Map();
		Host.Step(3);
		F.tekidenai = 1000;
		Stick(0f, 1f, 3);
		GameObject player = Find("player");
		Assert.Equal(1, player.GetComponent<Animator>().GetInteger("bou_houkou"));
		Assert.Equal(39.5f, player.transform.position.y, 3);
		Assert.Equal(39.5f, C.tpY, 3);
		Assert.Equal(3, C.moyoosi[0]);
		Assert.True(C.toireikitai[0] && Find("ToileIcon0").GetComponent<Blinker>().enabled);
		// Enemy area 1 and map area bbg 1: each step takes bbgTekiRate[1], 10.
		Assert.Equal(1, C.enemyZone);
		Assert.Equal(1, F.bbgNo);
		// Three walking frames at 10 each: 1000 - 3 * 10 = 970.
		Assert.Equal(970, F.tekidenai);
		Assert.True(F.walkingNow);
		Assert.False(Find("ButtonParsec").GetComponent<Image>().enabled || Find("ConfigButton").GetComponent<Image>().enabled);
		Stick(-1f, 0f, 20);
		Assert.Equal(4, player.GetComponent<Animator>().GetInteger("bou_houkou"));
		Assert.Equal(-700f, Find("PanelStatus").transform.localPosition.y);
		Stick(0f, 0f, 20);
		Assert.False(F.walkingNow);
		Assert.Equal(-400f, Find("PanelStatus").transform.localPosition.y);
		Assert.True(Find("ButtonParsec").GetComponent<Image>().enabled && Find("ConfigButton").GetComponent<Image>().enabled);
		// Below 0 a battle is called for and 100 added.
		F.tekidenai = 5;
		Stick(1f, 0f, 1);
		// Worked case: 5 - 10 = -5, which is below zero, so 100 is added and 95 remains.
		Assert.Equal(95, F.tekidenai);
	}

	[Fact]
	public void TouchingAnEventShowsTheCheckIconAndActionButtonAndWalkingAwayHidesThem()
	{
		C.tpX = 3.5f;
		C.tpY = 5f;
		Map();
		// Eight frames to the right from (3.5, 5) bring the hero onto EventKanban, and the
		// released frame lets the prompt be read while standing.
		Stick(1f, 0f, 8);
		Stick(0f, 0f, 1);
		Assert.True(Find("CheckIcon").GetComponent<Animator>().GetBool("display"));
		Assert.Equal(new Vector3(5.5f, 5.5f, 0f), Find("CheckIcon").transform.position);
		Assert.Equal("しらべる", Text("TextAction"));
		Assert.Equal(new Vector3(0f, -250f, 0f), Find("ButtonAction").transform.localPosition);
		Assert.Equal("EventKanban", F.lockonEvent.name);
		Stick(-1f, 0f, 25);
		Assert.False(Find("CheckIcon").GetComponent<Animator>().GetBool("display"));
		Assert.False(Shown("ButtonAction"));
		Assert.Null(F.lockonEvent);
	}

	[Fact]
	public void TheStatusMenuOpensEachSubMenuInTurnAndClosesStepByStep()
	{
		C.gameFlag[1] = C.gameFlag[2] = C.gameFlag[374] = C.gameFlag[201] = C.gameFlag[203] = true;
		Map();
		OpenMenu();
		Assert.True(F.statWindowNow && !F.idouDekiru);
		Assert.True(Shown("BouyaStatArea") && Shown("WakatoStatArea") && Shown("YuukoStatArea") && !Shown("NpcStatArea"));
		Assert.True(Shown("Monsyou0") && !Shown("Monsyou1") && Shown("Monsyou2"));
		Assert.Equal("そうび：なし\nつよさ：10\nまもり：0", Text("TextStatus1"));
		Assert.Equal(0.5f, Alpha("ImageDark"));
		Assert.Equal(new Vector3(750f, 150f, 0f), Find("TekiObjPanel").transform.localPosition);
		string[] menus = { "Hozon", "Dougu", "Mahou", "Soubi", "Daiji", "Nikki" };
		string[] windows = { "SaveWindow", "ItemWindow", "MagicWindow", "SoubiWindow", "DaijiWindow", "NikkiWindow" };
		// Index i sets F.menuMode to i + 1, so Hozon is mode 1 and Nikki is mode 6. The 0.4 s wait
		// lets each window close before the next button is tapped.
		for (int i = 0; i < 6; i++)
		{
			Tap("ButtonMenu" + menus[i]);
			Assert.Equal(i + 1, F.menuMode);
			Assert.True(Shown(windows[i]));
			Assert.False(Find("ButtonMenu" + menus[i]).GetComponent<Button>().interactable);
			Tap("ButtonTojiru");
			Host.Wait(0.4f);
			Assert.Equal(0, F.menuMode);
			Assert.False(Shown(windows[i]));
			Assert.True(F.statWindowNow);
		}
		Tap("ButtonTojiru");
		Host.Wait(0.3f);
		Assert.True(!F.statWindowNow && F.idouDekiru && !Shown("ButtonTojiru") && !Shown("BouyaStatArea"));
		Assert.True(Shown("ButtonHiraku"));
		Assert.Equal(0f, Alpha("ImageDark"));
	}

	[Fact]
	public void TouchingTheHeroReturnsToTheShip()
	{
		C.tpX = C.tpY = 10f;
		Map();
		// A tap away from the hero leaves nowMapNo at 3. Only a press at the hero's screen point,
		// converted with the main camera, leads to map 24.
		TapScreen();
		Host.Wait(1.5f);
		Assert.Equal(3, C.nowMapNo);
		Vector3 hero = Camera.main.WorldToScreenPoint(Find("player").transform.position);
		Host.MouseDown(hero);
		Host.Step();
		Host.MouseUp(hero);
		Host.Wait(1.5f);
		Assert.Equal(24, C.nowMapNo);
		Assert.Equal(new Vector3(39.5f, 40.6f, 0f), Find("player").transform.position);
	}

	[Fact]
	public void TheClockShowsTheBatteryAndPlayTimeCountsUntilFlag444()
	{
		Host.Device["BatteryLevel"] = 42;
		Host.Device["BatteryState"] = 2;
		C.gameVars[6] = 58;
		C.gameVars[7] = 59;
		Map();
		Host.Wait(2.1f);
		Assert.Matches(@"^\d\d : \d\d : \d\d\nでんち : 42$", Text("NowClock"));
		Assert.Equal(2, F.batteryState);
		// About two seconds after starting from the seeded 58 and 59, the counter reads 01:00:00,
		// and once gameFlag[444] is set it stays there.
		Assert.Equal("01:00:00", Text("PlayTime"));
		C.gameFlag[444] = true;
		Host.Wait(2f);
		Assert.Equal("01:00:00", Text("PlayTime"));
	}
}
