/*
 * Drives the status menu's sub-menus and the phone after loading a map with chosen C values. Each
 * test opens one sub-menu with OpenMenu or a button, taps buttons by name, and reads texts, images
 * and fields to check saving, items, magic, equipment, key items, the diary and the monster book.
 * Several actions put their reply in TextEventSerif, and a screen tap or a second press of the
 * same button clears it before the next action.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The status menu's sub-menus and the phone, tapped as a player taps them.</summary>
public class MapMenuTests : RpgMapTest
{
	/// <summary>
	/// Reads the Button's interactable flag, which the tests use to see when a use button is
	/// greyed.
	/// </summary>
	static bool Usable(string button) { return Find(button).GetComponent<Button>().interactable; }

	[Fact]
	public void SavingToANoteWritesAndShowsItThenTheEndButtonFirstDismissesTheMessage()
	{
		// shinkoudo 5 and level 3 come back in the saved summary as page 5 and growth 3.
		C.shinkoudo = 5;
		C.level = 3;
		Map();
		OpenMenu("Hozon");
		Assert.Equal("ノート1", Text("SaveWindow/Name"));
		Tap("SaveButton3");
		// An empty slot shows dashes in place of a date.
		Assert.Equal("----/--/--  --:--:--", Text("SaveWindow/Date"));
		Tap("ButtonSave");
		Assert.Equal(3, F.nowSelect[1]);
		// The date shown must equal the one stored under SAVE_DATE_3. The save file holds
		// "SHINKOUDO_3", a tab and 5, and SAVE_COUNTER is 1 after the first save.
		Assert.Equal(SaveData.GetString("SAVE_DATE_3", null), Text("SaveWindow/Date"));
		Assert.Equal("ほぞんばしょ ・・・ マップ3\nぼうやのにっき ・・・ 5ページめ\nみんなのせいちょう ・・・ 3", Text("SaveWindow/Data"));
		Assert.StartsWith("<color=#ff7777ff>「ノート3」</color> に ほぞんしたよ !", Text("TextEventSerif"));
		Assert.Contains("SHINKOUDO_3\t5", File.ReadAllText(Path.Combine(Host.DataPath, "SaveData.txt")));
		Assert.Equal(1, SaveData.GetInt("SAVE_COUNTER", 0));
		// The first end press only clears the save message. The second opens the end window.
		Tap("ButtonEnd");
		Assert.False(F.itemErrorMode || Shown("EndWindow"));
		Assert.Equal("", Text("TextEventSerif"));
		Tap("ButtonEnd");
		Assert.True(Shown("EndWindow"));
	}

	[Fact]
	public void ItemsHealCureAndFartOrAreRefusedAndTheCountGreysTheUseButton()
	{
		// Items 0, 3, 7, 11 and 12 are given one each and marked as known.
		foreach (int i in new[] { 0, 3, 7, 11, 12 })
		{
			C.items[i] = 1;
			C.itemFlag[i] = true;
		}
		C.nowMp = 10;
		C.doku[1] = true;
		C.gameVars[2] = 7;
		MapManager m = Map();
		OpenMenu("Dougu");
		Assert.True(Find("ItemButton0").GetComponent<Image>().enabled);
		Assert.False(Find("ItemButton1").GetComponent<Image>().enabled);
		Tap("ItemButton0");
		Assert.Equal("ばんそうこ", Text("TextItemName"));
		Assert.Equal("もっているかず ・・・ 1", Text("TextItemKosuu"));
		// At full HP item 0 is refused and not used up. The next press only clears the refusal.
		Tap("ButtonItemUse");
		Assert.Contains("げんき いっぱい", Text("TextEventSerif"));
		Assert.Equal(1, C.items[0]);
		Tap("ButtonItemUse");
		Assert.False(F.itemErrorMode);

		C.nowHp = 50;
		Tap("ButtonItemUse");
		// At HP 50 the item heals 30 up to 80. The count drops to 0, the button fades to alpha 0.2
		// and the use button greys.
		Assert.Equal(80, C.nowHp);
		Assert.Equal("80/100", Text("TextHp"));
		Assert.Equal("もっているかず ・・・ 0", Text("TextItemKosuu"));
		Assert.Equal(0.2f, Alpha("ItemButton0"));
		Assert.False(Usable("ButtonItemUse"));
		// The brackets are replaced with colour tags so the expected text matches the highlighted
		// word.
		Assert.Contains("[すこし]".Replace("[", "<color=#ff7777ff>").Replace("]", "</color>"), Text("TextEventSerif"));
		TapScreen();
		Assert.False(F.itemErrorMode);
		Assert.Equal("", Text("TextEventSerif"));

		Tap("ItemButton3");
		Assert.True(Usable("ButtonItemUse"));
		Tap("ButtonItemUse");
		// MP 10 plus item 3's 12 gives 22.
		Assert.Equal(22, C.nowMp);
		TapScreen();
		Tap("ItemButton7");
		Tap("ButtonItemUse");
		// Item 7 clears doku[1] and hides that status mark.
		Assert.False(C.doku[1] || m.dokuStatDisp[1].activeSelf);
		TapScreen();
		Tap("ItemButton11");
		int tekidenai = F.tekidenai;
		Tap("ButtonItemUse");
		// Item 11 adds 300 to tekidenai and starts its particle.
		Assert.Equal(tekidenai + 300, F.tekidenai);
		Assert.True(Find("ParticleOnara").GetComponent<ParticleSystem>().IsAlive(true));
		TapScreen();
		Tap("ItemButton12");
		Tap("ButtonItemUse");
		Assert.Contains("たたかいのときに", Text("TextEventSerif"));
		// Item 12 is refused outside battle, so one is still held.
		Assert.Equal(1, C.items[12]);

		// The uses-left monitor shows gameVars[2] and redraws a second after it changes.
		NumSprite num = Find("num").GetComponent<NumSprite>();
		Assert.Equal("7", num.keta[0].sprite.name);
		C.gameVars[2] = 12;
		Host.Wait(1.1f);
		// A value of 12 shows "2" in keta[0] and "1" in keta[1], so keta[0] holds the ones digit.
		// The 1.1 s wait covers the one-second redraw delay.
		Assert.Equal("2", num.keta[0].sprite.name);
		Assert.Equal("1", num.keta[1].sprite.name);
	}

	[Fact]
	public void MagicHealsAndCuresRefusesBattleSpellsGreysWithoutMpAndWarpsToMap36()
	{
		foreach (int i in new[] { 0, 7, 12, 18 }) C.magic[i] = true;
		C.gameFlag[2] = C.kazehiiteru[0] = C.gameFlag[355] = true;
		C.nowHp = 50;
		Map();
		OpenMenu("Mahou");
		Tap("MagicButton0");
		Assert.Equal("つかうまりょく ・・・ 5", Text("TextMagicCost"));
		Tap("ButtonMagicUse");
		// Spell 0 costs 5: HP goes from 50 to 100 and MP from 30 to 25.
		Assert.Equal(100, C.nowHp);
		Assert.Equal(25, C.nowMp);
		// Each lone press after a cast clears its message before the next spell is picked.
		Tap("ButtonMagicUse");
		Tap("MagicButton7");
		Tap("ButtonMagicUse");
		// Spell 7 clears kazehiiteru[0] and hides its icon.
		Assert.False(C.kazehiiteru[0] || Shown("KazeIcon0"));
		Tap("ButtonMagicUse");
		Tap("MagicButton12");
		Tap("ButtonMagicUse");
		Assert.Contains("たたかいのときに", Text("TextEventSerif"));
		Tap("ButtonMagicUse");
		Tap("MagicButton18");
		Tap("ButtonMagicUse");
		Assert.Contains("ここでは", Text("TextEventSerif"));
		// MP 20 here shows that spell 7 took 5 while the two refused spells took nothing.
		Assert.Equal(20, C.nowMp);
		Tap("ButtonMagicUse");

		C.nowMp = 4;
		Tap("MagicButton0");
		// MP 4 is below spell 0's cost of 5, so its use button greys.
		Assert.False(Usable("ButtonMagicUse"));
		C.nowMp = 20;
		C.gameFlag[355] = false;
		Tap("MagicButton18");
		Tap("ButtonMagicUse");
		// With flag 355 cleared, spell 18 loads map 36 and puts the hero at (23.5, 29) within 1.5
		// s.
		Host.Wait(1.5f);
		Assert.Equal(36, Find("MapManager").GetComponent<MapManager>().mapNumber);
		Assert.Equal(new Vector3(23.5f, 29f, 0f), Find("player").transform.position);
	}

	[Fact]
	public void EquippingUnequippingAndSwappingUpdateMarksAndStatusTexts()
	{
		C.gameFlag[1] = C.gameFlag[374] = C.soubiFlag[0] = C.soubiFlag[10] = true;
		Map();
		OpenMenu("Soubi");
		Assert.False(Find("SoubiButton1").GetComponent<Image>().enabled);
		Assert.True(Shown("ButtonSoubiSuru1") && !Shown("ButtonSoubiSuru2"));
		Tap("SoubiButton0");
		// Weapon 0 shows +10 %, which is stored as 0.1 in bukiHosei[0].
		Assert.Equal("こうげきのちから ・・・ +10 %", Text("TextSoubiCost"));
		Tap("ButtonSoubiSuru0");
		Assert.Equal("そうび：ぶき0\nつよさ：10 + 10 %\nまもり：0", Text("TextStatus0"));
		// The equipped mark sits 25 right and 25 down from its item's button.
		Assert.Equal(Find("SoubiButton0").transform.localPosition + new Vector3(25f, -25f, 0f), Find("SoubiShiteruIcon0").transform.localPosition);
		Assert.Equal(0.1f, BattleManager.Instance.bukiHosei[0]);
		// Equipping the same weapon in slot 1 takes it off slot 0, and both status texts and marks
		// change.
		Tap("ButtonSoubiSuru1");
		Assert.Equal("そうび：なし\nつよさ：10\nまもり：0", Text("TextStatus0"));
		Assert.Equal("そうび：ぶき0\nつよさ：10 + 10 %\nまもり：0", Text("TextStatus1"));
		Assert.True(!Shown("SoubiShiteruIcon0") && Shown("SoubiShiteruIcon1"));
		Tap("SoubiButton10");
		Tap("ButtonSoubiSuru1");
		Assert.Equal("そうび：ぼうぐ10\nつよさ：10\nまもり：10", Text("TextStatus1"));
		Assert.Equal(3, C.soubiShiteru[0]);
		// Armour 10 puts 10 into bouguHosei[1] and shows it as defence.
		Assert.Equal(10, BattleManager.Instance.bouguHosei[1]);
		Tap("ButtonSoubiSuru1");
		// A second press on slot 1 unequips it: soubi[1] becomes 20 and the mark is hidden.
		Assert.Equal(20, C.soubi[1]);
		Assert.False(Shown("SoubiShiteruIcon1"));
	}

	[Fact]
	public void TheKeyItemWindowShowsOnlyTheKeyItemsHeld()
	{
		C.daiji[1] = C.daiji[5] = true;
		Map();
		OpenMenu("Daiji");
		Assert.True(Shown("DaijiWindow"));
		// Only daiji 1 and 5 are held, so only their buttons show, and button 2's Button component
		// is disabled.
		Assert.True(Find("DaijiButton1").GetComponent<Image>().enabled && Find("DaijiButton5").GetComponent<Image>().enabled);
		Assert.False(Find("DaijiButton0").GetComponent<Image>().enabled || Find("DaijiButton2").GetComponent<Button>().enabled);
		Tap("DaijiButton1");
		Assert.Equal("でんわ", Text("TextDaijiName"));
	}

	[Fact]
	public void TheDiaryOpensAtANewGamesPageAndAtTheLastPageAndItsArrowsTurnPages()
	{
		Map();
		OpenMenu("Nikki");
		// A new game's diary opens on page 1 with no arrows.
		Assert.Equal("1ページめ", Text("TextNikkiTitle"));
		Assert.Equal("nikki0", Text("TextNikkiNaiyo"));
		Assert.True(!Shown("ButtonNikkiPrev") && !Shown("ButtonNikkiNext"));
		Tap("ButtonTojiru");
		// The wait lets the window finish closing before the diary opens again.
		Host.Wait(0.4f);
		C.shinkoudo = 63;
		C.nikki[62] = 62;
		C.nikki[63] = 63;
		Tap("ButtonMenuNikki");
		// With shinkoudo 63 the diary opens at page 63 with only the back arrow. One step back
		// shows page 62 with only the forward arrow.
		Assert.Equal("63ページめ", Text("TextNikkiTitle"));
		Assert.Equal("nikki63", Text("TextNikkiNaiyo"));
		Assert.True(Shown("ButtonNikkiPrev") && !Shown("ButtonNikkiNext"));
		Tap("ButtonNikkiPrev");
		Assert.Equal("62ページめ", Text("TextNikkiTitle"));
		Assert.Equal("nikki62", Text("TextNikkiNaiyo"));
		Assert.True(!Shown("ButtonNikkiPrev") && Shown("ButtonNikkiNext"));
		Tap("ButtonNikkiNext");
		Assert.Equal(63, F.nikkiNowPage);
	}

	[Fact]
	public void ThePhoneOpensItsMonsterBookShowsBeatenAndUnknownEnemiesAndCloses()
	{
		C.daiji[1] = true;
		C.apuriFlag[2] = true;
		C.tekiBeat[5] = 2;
		C.gameVars[4] = 5;
		C.tpX = 8f;
		Map();
		// Beaten on this map: opening the book counts it.
		C.tekiBeat[1] = 1;
		Tap("ButtonParsec");
		Host.Wait(0.3f);
		Assert.True(F.parsecMode && !F.idouDekiru && !Shown("ButtonHiraku"));
		// The open phone sits at (0, -20), and the map pointer's x matches tpX 8.
		Assert.Equal(new Vector3(0f, -20f, 0f), Find("ParsecPhone").transform.localPosition);
		Assert.Equal(8f, Find("ParsecMapPointer").transform.localPosition.x);
		Tap("ButtonZukan");
		Host.Wait(0.3f);
		Assert.Equal(3, F.parsecNow);
		Assert.Equal(Vector3.one, Find("ParsecApri3").transform.localScale);
		Assert.Equal("5/127(1.57%)", Text("TextZukanRate"));
		Assert.Equal("てき5", Text("TextTekiName"));
		Assert.Equal("げんき：150くらい\nじゃくてん：ほのお\nいいこにしたかず：2", Text("TextTekiData"));
		Transform enemy = Find("ZukanBg").transform.GetChild(0);
		// The enemy prefab is cloned as the first child of ZukanBg, and its y must be a real
		// number.
		Assert.Equal("ene5(Clone)", enemy.name);
		Assert.False(float.IsNaN(enemy.position.y));
		Tap("ButtonZukanNext");
		// The next entry, not beaten, shows only "???".
		Assert.Equal("???", Text("TextTekiName"));
		Tap("ButtonZukanPrev");
		Assert.Equal("てき5", Text("TextTekiName"));
		Tap("ButtonZukanNext");
		Tap("ButtonZukanNext");
		Tap("ButtonImaSakki");
		// ButtonImaSakki leaves the completion rate unchanged.
		Assert.Equal("5/127(1.57%)", Text("TextZukanRate"));
		Tap("ButtonZukanClose");
		Assert.Equal(0, F.parsecNow);
		Tap("ButtonParsec");
		Host.Wait(0.3f);
		Assert.True(!F.parsecMode && F.idouDekiru && Shown("ButtonHiraku"));
		// A second phone tap puts it back at x -750 and frees walking.
		Assert.Equal(new Vector3(-750f, -20f, 0f), Find("ParsecPhone").transform.localPosition);
	}
}
