using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The event engine's jobs, in the example's map scenes, played as a player would.</summary>
public class EventTests : HostTest
{
	public EventTests()
	{
		CacheData.Entity.Refresh();
	}

	static FlagManager Flags { get { return FlagManager.Instance; } }

	/// <summary>Starts map no as the program does, the hero at (x, y).</summary>
	static void Map(int no, float x, float y)
	{
		CacheData.Entity.tpX = x;
		CacheData.Entity.tpY = y;
		RpgScenes.Register();
		Host.Start("map" + no, typeof(MapManager).Assembly);
		Host.Wait(1f);
	}

	/// <summary>Holds the stick at (x, y) for the given frames, then lets go.</summary>
	static void Walk(float x, float y, int frames)
	{
		Joystick stick = GameObject.Find("Joystick").GetComponent<Joystick>();
		stick.Drag(new Vector2(x, y) * stick.radius);
		Host.Step(frames);
		stick.Release();
		Host.Step();
	}

	/// <summary>Walks up into the event just above the hero and taps the action button.</summary>
	static void Examine()
	{
		Walk(0f, 1f, 12);
		Tap("ButtonAction");
		Host.Wait(0.5f);
	}

	static void Tap(string name)
	{
		Assert.True(Host.Tap(name), name);
		Host.Step();
	}

	static string Serif() { return GameObject.Find("PanelEventText/ImageSerifWindow/TextEventSerif").GetComponent<Text>().text; }

	/// <summary>Taps the screen until the event ends, giving the text shown before each tap.</summary>
	static string Play()
	{
		var seen = new List<string>();
		while (Flags.eventMode && seen.Count < 10)
		{
			seen.Add(Serif());
			Host.MouseDown(Vector3.zero);
			Host.Step();
			Host.MouseUp(Vector3.zero);
			Host.Step();
		}
		Host.Wait(0.5f);
		return string.Join("|", seen);
	}

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void ExaminedEventShowsItsTextThroughWaitsAndPagesThenFreesTheHero()
	{
		Map(1, 5f, 13.5f);
		Assert.False(Shown("ButtonAction"));
		Walk(0f, 1f, 12);
		Assert.Equal("はなす", GameObject.Find("ButtonAction/TextAction").GetComponent<Text>().text);
		Tap("ButtonAction");
		Assert.False(Shown("ButtonHiraku"));
		Host.Wait(0.5f);
		Assert.Equal(0f, GameObject.Find("PanelEventText").transform.localPosition.x);
		Assert.Equal("こんにちは。|こんにちは。<color=#ff7777ff>ぼうや</color>くん。|またね。", Play());
		Assert.Equal("", Serif());
		Assert.Equal(750f, GameObject.Find("PanelEventText").transform.localPosition.x);
		Assert.True(Shown("ButtonHiraku"));
		Assert.True(GameObject.Find("ConfigButton").GetComponent<Image>().enabled);
		Assert.False(GameObject.Find("CheckIcon").GetComponent<Animator>().GetBool("display"));
		float y = GameObject.Find("player").transform.position.y;
		Walk(0f, -1f, 10);
		Assert.True(GameObject.Find("player").transform.position.y < y - 0.5f);
	}

	[Fact]
	public void ChoiceRunsTheEntryOfTheButtonTapped()
	{
		Map(1, 5f, 23.5f);
		Examine();
		Assert.Equal("りんごを たべる?", Serif());
		Assert.False(Flags.eventWaitTap);
		Tap("ButtonYes");
		Assert.False(Shown("PanelYesNo"));
		Assert.Equal("おいしい!", Play());
		Assert.True(CacheData.Entity.gameFlag[300]);

		Walk(0f, -1f, 10);
		Examine();
		Tap("ButtonNo");
		Assert.Equal("またこんど。", Play());
	}

	[Fact]
	public void OpeningEventRunsOnceAndAnEventWithIdousakiWarpsTheHero()
	{
		Map(2, 5f, 5f);
		Assert.False(Flags.idouDekiru);
		Assert.Equal("ようこそ。", Play());
		Assert.Equal(5, CacheData.Entity.nowBgm);
		Assert.Equal("bgm5", GameObject.Find("Managers").GetComponents<AudioSource>()[0].clip.name);
		Assert.True(CacheData.Entity.gameFlag[380]);
		Assert.True(Flags.idouDekiru);

		SceneManager.LoadScene("map2");
		Host.Wait(1f);
		Assert.False(Flags.eventMode);
		Assert.True(Shown("ButtonHiraku"));

		CacheData.Entity.tpX = 15f;
		CacheData.Entity.tpY = 23.5f;
		SceneManager.LoadScene("map1");
		Host.Wait(1f);
		Examine();
		Assert.Equal("ドアを あけた。", Play());
		Assert.Equal(new Vector3(10.5f, 35f, 0f), GameObject.Find("player").transform.position);
		Assert.True(Flags.idouDekiru);
	}

	[Fact]
	public void ShopSellsUpToWhatGoldAndRoomAllowAndCancelKeepsTheGold()
	{
		CacheData.Entity.stGold = 500;
		CacheData.Entity.items[1] = 95;
		Map(1, 15f, 13.5f);
		Examine();
		Assert.Equal("いらっしゃい。", Serif());
		Host.MouseDown(Vector3.zero);
		Host.Step();
		Host.MouseUp(Vector3.zero);
		Host.Wait(0.5f);
		Slider slider = GameObject.Find("KaimonoSlider").GetComponent<Slider>();
		Assert.Equal(4f, slider.maxValue);
		Assert.Contains("50円", GameObject.Find("KaimonoSlider/TextTanka").GetComponent<Text>().text);
		Assert.Equal("りんご", GameObject.Find("KaimonoSlider/TextShopItemName").GetComponent<Text>().text);
		slider.value = 3;
		Host.Step();
		Assert.Equal("150円", GameObject.Find("KaimonoSlider/TextGoukei").GetComponent<Text>().text);
		Tap("ButtonKau");
		Assert.False(Shown("KaimonoSlider"));
		Assert.Equal(350, CacheData.Entity.stGold);
		Assert.Equal(98, CacheData.Entity.items[1]);
		Assert.Equal("まいどあり!", Play());

		CacheData.Entity.stGold = 120;
		CacheData.Entity.items[1] = 0;
		Walk(0f, -1f, 10);
		Examine();
		Play();
		Assert.Equal(2f, GameObject.Find("KaimonoSlider").GetComponent<Slider>().maxValue);
		Tap("ButtonYameru");
		Assert.Equal("またきてね。", Play());
		Assert.Equal(120, CacheData.Entity.stGold);
		Assert.Equal(0, CacheData.Entity.items[1]);
	}

	[Fact]
	public void PhoneAppsCallWithHintsAndNoticesShowNoticesAndPlayTheSong()
	{
		CacheData.Entity.daiji[1] = true;
		CacheData.Entity.apuriFlag[3] = true;
		CacheData.Entity.gameFlag[96] = true;
		CacheData.Entity.gameFlag[89] = true;
		CacheData.Entity.goldPool = 10;
		Map(1, 30f, 5f);
		Tap("ButtonParsec");
		Host.Wait(0.5f);
		Tap("ButtonCall");
		Assert.Equal(2, Flags.parsecNow);
		Assert.Equal("parsec0|parsec65|parsec1|parsec50|じゃあ、またな。", Play());
		Assert.True(CacheData.Entity.apuriFlag[2]);
		Assert.Equal(0, Flags.parsecNow);
		Assert.Equal(Vector3.one, GameObject.Find("ParsecHome").transform.localScale);

		CacheData.Entity.goldPool = 0;
		Tap("ButtonCall");
		Assert.Equal("parsec0|parsec50|じゃあ、またな。", Play());

		Tap("ButtonHonyaku");
		Assert.Equal("このアプリは もっているだけで\nこうかを ハッキします。", Play());

		AudioSource bgm = GameObject.Find("Managers").GetComponents<AudioSource>()[0];
		Tap("ButtonSong");
		Play();
		Assert.Equal("bgm37", bgm.clip.name);
		Assert.True(CacheData.Entity.gameFlag[237]);
		Tap("ButtonSong");
		Assert.Equal("<color=#ff7777ff>みくりちゃんのうた</color>の さいせいを\n<color=#ff7777ff>しゅうりょう</color> します。", Play());
		Assert.Equal("bgm2", bgm.clip.name);
		Assert.Equal(2, CacheData.Entity.nowBgm);
		Assert.True(Flags.parsecMode);
	}
}
