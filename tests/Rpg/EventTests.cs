/*
 * Drives the event engine in the example map scenes as a player would. Map places the hero through
 * C.tpX and C.tpY before loading, Walk and Examine bring the hero to an event and press the action
 * button, and Play taps through the rest while collecting each text shown. Assertions read UI
 * objects by path, the F fields and the C arrays to check pages, timed waits, screen fades,
 * choices, warps, the shop and the phone apps. Each test expects an event to end with the hero
 * free to walk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>What the event engine does, in the example's map scenes, played as a player would.</summary>
public class EventTests : RpgMapTest
{
	/// <summary>Starts map no as the program does, the hero at (x, y).</summary>
	static void Map(int no, float x, float y)
	{
		// tpX and tpY are set before Map(no) so the loaded map starts the hero there. The
		// one-second wait lets the scene finish starting.
		C.tpX = x;
		C.tpY = y;
		Map(no);
		Host.Wait(1f);
	}

	/// <summary>Holds the stick at (x, y) for the given frames, then lets go.</summary>
	static void Walk(float x, float y, int frames)
	{
		Stick(x, y, frames);
		// The zero frame releases the stick so the next action starts from rest.
		Stick(0f, 0f, 1);
	}

	/// <summary>Walks up into the event just above the hero and taps the action button.</summary>
	static void Examine()
	{
		// Twelve frames up from each test's start point reach the event just above the hero. The
		// half-second wait lets the text panel arrive before the next check.
		Walk(0f, 1f, 12);
		Tap("ButtonAction");
		Host.Wait(0.5f);
	}

	static string Serif() { return Text("PanelEventText/ImageSerifWindow/TextEventSerif"); }

	/// <summary>Taps the screen until the event ends, giving the text shown before each tap.</summary>
	static string Play()
	{
		var seen = new List<string>();
		// The cap of 10 texts ends the loop even if eventMode never clears, so a stuck event fails
		// an assertion instead of hanging the test.
		while (F.eventMode && seen.Count < 10)
		{
			seen.Add(Serif());
			TapScreen();
		}
		Host.Wait(0.5f);
		// Texts are joined with "|", so three pages give "a|b|c". An event that has already ended
		// gives an empty string.
		return string.Join("|", seen);
	}

	[Fact]
	public void ExaminedEventShowsItsTextThroughWaitsAndPagesThenFreesTheHero()
	{
		Map(1, 5f, 13.5f);
		// The action button stays hidden until the hero touches an event.
		Assert.False(Shown("ButtonAction"));
		Walk(0f, 1f, 12);
		Assert.Equal("はなす", Find("ButtonAction/TextAction").GetComponent<Text>().text);
		Tap("ButtonAction");
		Assert.False(Shown("ButtonHiraku"));
		Host.Wait(0.5f);
		// The text panel sits at x 0 while an event runs and moves to 750 when it ends.
		Assert.Equal(0f, Find("PanelEventText").transform.localPosition.x);
		TapScreen();
		Assert.Equal("こんにちは。<color=#ff7777ff>ぼうや</color>くん。", Serif());
		// The new page: picture 1, the dark screen in, a 3-second wait that a tap doesn't end, the dark screen out
		// and the white one half in, 2 seconds, the white out and the noise, then the last words.
		TapScreen();
		Assert.Equal("picture1", Find("ImageEventGraphic").GetComponent<Image>().sprite.name);
		Host.Wait(2.5f);
		// This tap comes 2.5 s into the 3-second wait, so it is ignored: eventWaitTimeFlag stays
		// set and no text shows.
		TapScreen();
		Assert.True(F.eventWaitTimeFlag);
		Assert.Equal("", Serif());
		// The range allows the dark image's alpha to pass slightly over 1 within a frame.
		Assert.InRange(Alpha("ImageDark"), 1f, 1.05f);
		Host.Wait(1.5f);
		Assert.InRange(Alpha("ImageDark"), 0.4f, 0.6f);
		Assert.InRange(Alpha("ImageWhite"), 0.45f, 0.55f);
		Assert.Equal("", Serif());
		Host.Wait(1f);
		Assert.Equal(0.6f, Alpha("ImageNoise"));
		Host.Wait(1.2f);
		// After fading out, the white and dark alphas end below 0, while the noise is set back to
		// exactly 0.
		Assert.True(Alpha("ImageWhite") < 0f && Alpha("ImageDark") < 0f && Alpha("ImageNoise") == 0f);
		Assert.Equal("またね。", Play());
		Assert.Equal("", Serif());
		Assert.Equal(750f, Find("PanelEventText").transform.localPosition.x);
		Assert.True(Shown("ButtonHiraku"));
		Assert.True(Find("ConfigButton").GetComponent<Image>().enabled);
		Assert.False(Find("CheckIcon").GetComponent<Animator>().GetBool("display"));
		float y = Find("player").transform.position.y;
		Walk(0f, -1f, 10);
		Assert.True(Find("player").transform.position.y < y - 0.5f);
	}

	[Fact]
	public void ChoiceRunsTheEntryOfTheButtonTapped()
	{
		Map(1, 5f, 23.5f);
		Examine();
		Assert.Equal("りんごを たべる?", Serif());
		// With eventWaitTap false, the choice waits for a button rather than a screen tap.
		Assert.False(F.eventWaitTap);
		Tap("ButtonYes");
		Assert.False(Shown("PanelYesNo"));
		Assert.Equal("おいしい!", Play());
		// The yes entry sets gameFlag[300].
		Assert.True(C.gameFlag[300]);

		// Stepping down and walking back up starts the same event again for the no path.
		Walk(0f, -1f, 10);
		Examine();
		Tap("ButtonNo");
		Assert.Equal("またこんど。", Play());
	}

	[Fact]
	public void OpeningEventRunsOnceAndAnEventWithIdousakiWarpsTheHero()
	{
		Map(2, 5f, 5f);
		// Map 2's opening event starts on load with walking locked. It changes the music to bgm 5
		// and sets gameFlag[380].
		Assert.False(F.idouDekiru);
		Assert.Equal("ようこそ。", Play());
		Assert.Equal(5, C.nowBgm);
		Assert.Equal("bgm5", Find("Managers").GetComponents<AudioSource>()[0].clip.name);
		Assert.True(C.gameFlag[380]);
		Assert.True(F.idouDekiru);

		// Loading map2 again after flag 380 is set must not start the opening event a second time.
		SceneManager.LoadScene("map2");
		Host.Wait(1f);
		Assert.False(F.eventMode);
		Assert.True(Shown("ButtonHiraku"));

		C.tpX = 15f;
		C.tpY = 23.5f;
		SceneManager.LoadScene("map1");
		Host.Wait(1f);
		Examine();
		Assert.Equal("ドアを あけた。", Play());
		// The door event moves the hero from (15, 23.5) to (10.5, 35) and frees walking.
		Assert.Equal(new Vector3(10.5f, 35f, 0f), Find("player").transform.position);
		Assert.True(F.idouDekiru);
	}

	[Fact]
	public void ShopSellsUpToWhatGoldAndRoomAllowAndCancelKeepsTheGold()
	{
		C.stGold = 500;
		C.items[1] = 95;
		Map(1, 15f, 13.5f);
		Examine();
		Assert.Equal("いらっしゃい。", Serif());
		TapScreen();
		Host.Wait(0.5f);
		Slider slider = Find("KaimonoSlider").GetComponent<Slider>();
		// 500 gold at 50 each would buy 10, but 95 held plus 4 makes 99. The slider's maximum of 4
		// therefore comes from room, not gold.
		Assert.Equal(4f, slider.maxValue);
		Assert.Contains("50円", Find("KaimonoSlider/TextTanka").GetComponent<Text>().text);
		Assert.Equal("りんご", Find("KaimonoSlider/TextShopItemName").GetComponent<Text>().text);
		slider.value = 3;
		Host.Step();
		// Three apples at 50 cost 150. Buying them leaves 350 gold and raises the count from 95 to
		// 98.
		Assert.Equal("150円", Find("KaimonoSlider/TextGoukei").GetComponent<Text>().text);
		Tap("ButtonKau");
		Assert.False(Shown("KaimonoSlider"));
		Assert.Equal(350, C.stGold);
		Assert.Equal(98, C.items[1]);
		Assert.Equal("まいどあり!", Play());

		C.stGold = 120;
		C.items[1] = 0;
		Walk(0f, -1f, 10);
		Examine();
		Play();
		// 120 gold at 50 each allows 2, because the fraction is dropped.
		Assert.Equal(2f, Find("KaimonoSlider").GetComponent<Slider>().maxValue);
		Tap("ButtonYameru");
		Assert.Equal("またきてね。", Play());
		// Cancelling leaves both the gold and the item count as they were.
		Assert.Equal(120, C.stGold);
		Assert.Equal(0, C.items[1]);
	}

	[Fact]
	public void PhoneAppsCallWithHintsAndNoticesShowNoticesAndPlayTheSong()
	{
		C.daiji[1] = true;
		C.apuriFlag[3] = true;
		C.gameFlag[96] = true;
		C.gameFlag[89] = true;
		C.goldPool = 10;
		Map(1, 30f, 5f);
		Tap("ButtonParsec");
		Host.Wait(0.5f);
		Tap("ButtonCall");
		// parsecNow is 2 during the call and returns to 0 once it ends.
		Assert.Equal(2, F.parsecNow);
		Assert.Equal("parsec0|parsec65|parsec1|parsec50|じゃあ、またな。", Play());
		Assert.True(C.apuriFlag[2]);
		Assert.Equal(0, F.parsecNow);
		Assert.Equal(Vector3.one, Find("ParsecHome").transform.localScale);

		C.goldPool = 0;
		Tap("ButtonCall");
		// With goldPool back at 0, the second call shows only parsec0 and parsec50 before the
		// goodbye.
		Assert.Equal("parsec0|parsec50|じゃあ、またな。", Play());

		Tap("ButtonHonyaku");
		Assert.Equal("このアプリは もっているだけで\nこうかを ハッキします。", Play());

		AudioSource bgm = Find("Managers").GetComponents<AudioSource>()[0];
		Tap("ButtonSong");
		Play();
		// The song app switches the music to bgm37 and sets gameFlag[237].
		Assert.Equal("bgm37", bgm.clip.name);
		Assert.True(C.gameFlag[237]);
		Tap("ButtonSong");
		Assert.Equal("<color=#ff7777ff>みくりちゃんのうた</color>の さいせいを\n<color=#ff7777ff>しゅうりょう</color> します。", Play());
		// A second tap stops the song, and the map's bgm 2 comes back while the phone stays open.
		Assert.Equal("bgm2", bgm.clip.name);
		Assert.Equal(2, C.nowBgm);
		Assert.True(F.parsecMode);
	}
}
