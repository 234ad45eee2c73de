// The start's map scenes (every map<N>), the enemy prefabs and the ending.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class RpgScenes
{
	/// <summary>
	/// One map: a 40 x 40 field with the hero, the companions, an event to examine, a quiet left half and
	/// an enemy area on the right; the map's UI under CanvasUI, named as the scripts find it.
	/// </summary>
	static void Map(int no)
	{
		// The hero comes first, so that its Start places it before the map's Start may begin an event.
		var player = new GameObject("player", typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(spriteTouch)) { layer = 8 };
		var cube = player.AddComponent<MovingCube>();
		new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.SetParent(player.transform, false);
		cube.wakato = new GameObject("wakato", typeof(Animator));
		cube.yuuko = new GameObject("yuuko", typeof(Animator));
		cube.NPC = new GameObject("npc", typeof(Animator));
		cube.checkIcon = new GameObject("CheckIcon", typeof(Animator));
		Event("EventKanban", 5f, 5f, "しらべる", "しらべた。終");
		Area("EnemyArea0", "enemyArea", 10f).AddComponent<AreaChange>();
		Area("EnemyArea1", "enemyArea", 30f).AddComponent<AreaChange>().enemyArea = 1;
		Area("MapArea1", "mapArea", 30f).AddComponent<MapTips>().bbg = 1;

		var m = new GameObject("MapManager", typeof(TouchEventHandler)).AddComponent<MapManager>();
		m.mapNumber = no;
		m.mapName = "マップ" + no;
		m.mapSizeX = m.mapSizeY = 40f;
		m.bouyaSpeed = 0.1f;
		m.bgmNo = 2;
		m.bbgSet = new[] { new Sprite(), new Sprite() };
		m.bbgTekiRate = new[] { 5, 10 };
		// Map 36 always runs its opening event (the warp spell's arrival).
		if (no == 36) m.mapEventSwitch = Event("EventArrival", 23.5f, 30f, "", "とうちゃく。終");
		EventScene(no, m);
		m.player = player;
		m.wakato = cube.wakato;
		m.yuuko = cube.yuuko;
		m.npc = cube.NPC;
		m.checkIcon = cube.checkIcon;
		cube.mapManager = m.gameObject;
		var battle = new GameObject("BattleManager").AddComponent<BattleManager>();
		battle.mapManager = m.gameObject;
		new GameObject("EventSystem", typeof(EventSystem));

		m.canvasJoyStick = Ui<Canvas>("CanvasJoyStick", null);
		typeof(MovingCube).GetField("_joystick", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cube, Ui<Joystick>("Joystick", m.canvasJoyStick.transform));
		m.canvasUI = Ui<Canvas>("CanvasUI", null);
		Transform ui = m.canvasUI.transform;

		// The dialogue window waits off screen to the right until a message slides it in.
		Transform serif = Panel("PanelEventText", ui, 750f);
		m.eventTextWindow = Label("TextEventSerif", Ui<Image>("ImageSerifWindow", serif).transform).gameObject;
		Ui<Image>("ImageNamePanel", serif);
		m.panelYesNo = Panel("PanelYesNo", ui).gameObject;
		Button("ButtonYes", m.panelYesNo.transform, m.PushYesButton);
		Button("ButtonNo", m.panelYesNo.transform, m.PushNoButton);
		m.panelYesNo.SetActive(false);

		// The status panel: level, money, HP and MP, the members' areas (shown with the menu) and icons.
		PanelSlider stat = Ui<PanelSlider>("PanelStatus", ui);
		stat.gameObject.AddComponent<Image>();
		stat.slidePos = new[] { new Vector2(0f, -700f), new Vector2(0f, -900f), new Vector2(0f, -400f), new Vector2(0f, 0f) };
		stat.transform.localPosition = stat.slidePos[2];
		m.statPanel = cube.statPanel = stat.gameObject;
		m.textLevel = Label("TextLevel", stat.transform).gameObject;
		m.okodukai = Label("TextOkodukai", stat.transform).gameObject;
		m.hpSuuji = Label("TextHp", stat.transform).gameObject;
		m.hpGraph = Ui<Slider>("SliderHp", stat.transform).gameObject;
		m.mpArea = Panel("MpArea", stat.transform).gameObject;
		m.mpSuuji = Label("TextMp", m.mpArea.transform).gameObject;
		m.mpGraph = Ui<Slider>("SliderMp", m.mpArea.transform).gameObject;
		string[] members = { "Bouya", "Wakato", "Yuuko", "Npc" };
		var areas = members.Select(s => Panel(s + "StatArea", stat.transform)).ToArray();
		for (int i = 0; i < 3; i++)
		{
			m.minnaStatus[i] = Label("TextStatus" + i, areas[i]).gameObject;
			m.toileStatDisp[i] = Hidden(Ui<Image>("ToileStat" + i, areas[i]));
			m.kazeStatDisp[i] = Hidden(Ui<Image>("KazeStat" + i, areas[i]));
			m.dokuStatDisp[i] = Hidden(Ui<Image>("DokuStat" + i, areas[i]));
			m.toileDisp[i] = Blinking("ToileIcon" + i, stat.transform);
			m.kazeDisp[i] = Blinking("KazeIcon" + i, stat.transform);
		}
		for (int i = 0; i < 8; i++) m.monsyous[i] = Ui<Image>("Monsyou" + i, areas[0]).gameObject;
		m.npcIcon = new GameObject("NpcIcon", typeof(Animator));
		m.npcIcon.transform.SetParent(areas[3], false);
		m.npcName = Label("TextNpcName", areas[3]).gameObject;
		m.npcStatus = Label("TextNpcStatus", areas[3]).gameObject;
		m.bouyaStatArea = Hidden(areas[0]);
		m.wakatoStatArea = Hidden(areas[1]);
		m.yuukoStatArea = Hidden(areas[2]);
		m.npcStatArea = Hidden(areas[3]);

		// The menu: the open button (which also shows the close button), the menu buttons on the hero's
		// area, and their windows.
		m.hirakuButton = Hidden(Button("ButtonHiraku", ui, m.PushHirakuButton));
		m.hirakuButton.GetComponent<Button>().onClick.AddListener(() => m.tojiruButton.SetActive(true));
		m.tojiruButton = Hidden(Button("ButtonTojiru", ui, m.PushTojiruButton));
		m.panelMenuButtons = Panel("PanelMenuButtons", areas[0]).gameObject;
		string[] menus = { "Hozon", "Dougu", "Mahou", "Soubi", "Daiji", "Nikki" };
		var mb = menus.Select((s, i) => Button("ButtonMenu" + s, m.panelMenuButtons.transform, () => m.pushMenuButton(i + 1)).gameObject).ToArray();
		m.hozonButton = mb[0];
		m.douguButton = mb[1];
		m.mahouButton = mb[2];
		m.soubiButton = mb[3];
		m.daijiButton = mb[4];
		m.nikkiButton = mb[5];

		// Save: ten notes, the save button, the end button and its window.
		Transform save = Window("SaveWindow", ui);
		m.saveWindow = save.gameObject;
		SaveUse saveUse = Button<SaveUse>("ButtonSave", save, s => s.pushSaveUse());
		m.saveBtn = saveUse.gameObject;
		var notes = new GameObject[10];
		SaveSlots(save, 1, notes);
		SaveButton note = notes[0].GetComponent<SaveButton>();
		saveUse.dName = note.nameDisp;
		saveUse.dDate = note.Date;
		saveUse.dData = note.Data;
		SaveWindow saveWindow = save.gameObject.AddComponent<SaveWindow>();
		Button("ButtonEnd", save, saveWindow.endButtonPush);
		saveWindow.endWindow = Hidden(Ui<Image>("EndWindow", save));

		// Items: twenty buttons named as ItemUse's cases, the use button and the texts they fill.
		Transform item = Window("ItemWindow", ui);
		m.itemWindow = item.gameObject;
		ItemUse itemUse = Button<ItemUse>("ButtonItemUse", item, u => u.pushItemUse());
		// Usable only once a held item is picked.
		itemUse.GetComponent<Button>().interactable = false;
		itemUse.useBtnMoji = Label("TextItemUse", itemUse.transform).gameObject;
		GameObject[] itemTexts = { Ui<Image>("ItemCursol", item).gameObject, Label("TextItemName", item).gameObject, Label("TextItemSetumei", item).gameObject, Label("TextItemKosuu", item).gameObject };
		string[] itemNames = "ばんそうこ りんご ケーキ キャンディ ドーナツ ウンチぶりぶりん はやぶさＭ８ さくとんＲガス クロノワール へそまんじゅう めぐみんフィギュア ゆかのオナラ トウガラシボール ダジャレメガネ かみなりでんち イージス コイン かいそう あしのうら めぐみんのタマゴ".Split(' ');
		var itemButtons = new GameObject[20];
		for (int i = 0; i < 20; i++)
		{
			ItemButton b = Button<ItemButton>("ItemButton" + i, item, s => s.pushItemButton());
			b.itemNo = i;
			b.itemName = itemNames[i];
			b.cursol = itemTexts[0];
			b.nameDisp = itemTexts[1];
			b.setumei = itemTexts[2];
			b.kosuuText = itemTexts[3];
			b.useBtn = itemUse.gameObject;
			b.useBtnMoji = itemUse.useBtnMoji;
			itemButtons[i] = b.gameObject;
		}

		// Magic: twenty spells named as MagicUse's cases, each costing 5.
		Transform magic = Window("MagicWindow", ui);
		m.magicWindow = magic.gameObject;
		MagicUse magicUse = Button<MagicUse>("ButtonMagicUse", magic, u => u.pushItemUse());
		magicUse.GetComponent<Button>().interactable = false;
		magicUse.useBtnMoji = Label("TextMagicUse", magicUse.transform).gameObject;
		GameObject[] magicTexts = { Ui<Image>("MagicCursol", magic).gameObject, Label("TextMagicName", magic).gameObject, Label("TextMagicSetumei", magic).gameObject, Label("TextMagicCost", magic).gameObject };
		string[] magicNames = "げんき もっとげんき すごくげんき ねむらせる どく つよさダウン まもりダウン ちりょう トイレ メロメロ つよさアップ まもりアップ ほのお こおり かみなり らいじん ふういん しらべる ほほほーい ビッグバン".Split(' ');
		for (int i = 0; i < 20; i++)
		{
			MagicButton b = Button<MagicButton>("MagicButton" + i, magic, s => s.pushItemButton());
			b.itemNo = i;
			b.itemName = magicNames[i] + "のまほう";
			b.cost = 5;
			b.cursol = magicTexts[0];
			b.nameDisp = magicTexts[1];
			b.setumei = magicTexts[2];
			b.costText = magicTexts[3];
			b.useBtn = magicUse.gameObject;
			b.useBtnMoji = magicUse.useBtnMoji;
		}

		// Equipment: ten weapons (+10 %) and ten armours (+10), a button per member, a mark per member.
		Transform soubi = Window("SoubiWindow", ui);
		m.soubiWindow = soubi.gameObject;
		GameObject[] soubiTexts = { Ui<SoubiCursol>("SoubiCursol", soubi).gameObject, Label("TextSoubiName", soubi).gameObject, Label("TextSoubiSetumei", soubi).gameObject, Label("TextSoubiCost", soubi).gameObject };
		for (int i = 0; i < 20; i++)
		{
			SoubiButton b = Button<SoubiButton>("SoubiButton" + i, soubi, s => s.pushItemButton());
			b.itemNo = i;
			b.itemName = (i < 10 ? "ぶき" : "ぼうぐ") + i;
			b.cost = 10;
			b.cursol = soubiTexts[0];
			b.nameDisp = soubiTexts[1];
			b.setumei = soubiTexts[2];
			b.costText = soubiTexts[3];
			m.soubiButtons[i] = b.gameObject;
		}
		for (int i = 0; i < 3; i++)
		{
			int member = i;
			SoubiUse use = Button<SoubiUse>("ButtonSoubiSuru" + i, soubi, s => s.pushSoubiSuru(member));
			use.mapManager = m.gameObject;
			m.soubiSuruBtn[i] = use.gameObject;
			m.soubiShiteruIcons[i] = Hidden(Ui<Image>("SoubiShiteruIcon" + i, soubi));
		}

		// Key items: twenty buttons, shown while held, and the name of the one pressed (1 is the phone).
		Transform daiji = Window("DaijiWindow", ui);
		m.daijiWindow = daiji.gameObject;
		GameObject[] daijiTexts = { Ui<Image>("DaijiCursol", daiji).gameObject, Label("TextDaijiName", daiji).gameObject };
		for (int i = 0; i < 20; i++)
		{
			DaijiButton b = Button<DaijiButton>("DaijiButton" + i, daiji, s => s.pushItemButton());
			b.itemNo = i;
			b.itemName = i == 1 ? "でんわ" : "だいじなもの" + i;
			b.cursol = daijiTexts[0];
			b.nameDisp = daijiTexts[1];
		}

		// The diary with its page arrows.
		Transform nikki = Window("NikkiWindow", ui);
		m.nikkiWindow = nikki.gameObject;
		m.nikkiTitle = Label("TextNikkiTitle", nikki).gameObject;
		m.nikkiNaiyo = Label("TextNikkiNaiyo", nikki).gameObject;
		m.nikkiNext = Page("ButtonNikkiNext", nikki, 1, m);
		m.nikkiPrev = Page("ButtonNikkiPrev", nikki, -1, m);
		foreach (Transform w in new[] { save, item, magic, soubi, m.daijiWindow.transform, nikki }) w.gameObject.SetActive(false);

		// The shop's quantity slider, shown by the event engine.
		SliderScript shop = Ui<SliderScript>("KaimonoSlider", ui);
		shop.gameObject.AddComponent<Slider>();
		shop.kosuu = Label("TextKosuu", shop.transform);
		shop.goukei = Label("TextGoukei", shop.transform);
		shop.tanka = Label("TextTanka", shop.transform);
		shop.itemName = Label("TextShopItemName", shop.transform);
		shop.itemSetumei = Label("TextShopItemSetumei", shop.transform);
		shop.itemSprite = Ui<Image>("ImageShopItem", shop.transform);
		shop.itemObj = itemButtons;
		Button("ButtonKau", shop.transform, shop.pushKauButton);
		Button("ButtonYameru", shop.transform, shop.pushYameruButton);
		m.kaimonoSlider = Hidden(shop);

		// The phone, off screen to the left: the home screen (apps 2 call, 3 monster book, 4 translation,
		// 5 song) and the app panels, shrunk until opened.
		ParsecPhone phone = Ui<ParsecPhone>("ParsecPhone", ui);
		phone.transform.localPosition = new Vector3(-750f, -20f, 0f);
		m.parsecManager = phone.gameObject;
		for (int i = 0; i < 7; i++)
		{
			phone.parsecApri[i] = Panel(i == 0 ? "ParsecHome" : "ParsecApri" + i, phone.transform).gameObject;
			if (i > 0) phone.parsecApri[i].transform.localScale = new Vector3(0f, 0f, 1f);
		}
		Transform home = phone.parsecApri[0].transform;
		Transform book = phone.parsecApri[3].transform;
		ParsecZukan zukan = book.gameObject.AddComponent<ParsecZukan>();
		Button("ButtonCall", home, () => phone.pushParsecIcon(2));
		// Opening the book counts the enemies beaten again.
		Button("ButtonZukan", home, () => { phone.pushParsecIcon(3); zukan.zukanInit(); }).gameObject.AddComponent<ParsecButton>().apuriNo = 2;
		Button("ButtonHonyaku", home, () => phone.pushParsecIcon(4)).gameObject.AddComponent<ParsecButton>().apuriNo = 3;
		Button("ButtonSong", home, () => phone.pushParsecIcon(5));
		ParsecMapPointer pointer = Ui<ParsecMapPointer>("ParsecMapPointer", home);
		pointer.player = player;
		m.parsecMapPointer = pointer.gameObject;
		for (int i = 0; i < 7; i++) zukan.zukanIcon[i] = Ui<Image>("ZukanIcon" + i, book).gameObject;
		zukan.zukanRate = Label("TextZukanRate", book).gameObject;
		zukan.tekiName = Label("TextTekiName", book).gameObject;
		zukan.tekiDesc = Label("TextTekiDesc", book).gameObject;
		zukan.tekiData = Label("TextTekiData", book).gameObject;
		zukan.zukanBg = Ui<Image>("ZukanBg", book).gameObject;
		zukan.jakuten = new[] { "なし", "ほのお", "こおり", "かみなり" };
		zukan.bgs = new[] { new Sprite() };
		Button("ButtonZukanNext", book, zukan.zukanNextBtn);
		Button("ButtonZukanPrev", book, zukan.zukanPrevBtn);
		Button("ButtonImaSakki", book, zukan.imaSakkiBtn);
		Button("ButtonZukanClose", book, () => phone.pushParsecIconClose(3));
		m.parsecButton = Button("ButtonParsec", ui, m.pushPscBtn).gameObject;
		m.parsecButton.AddComponent<ParsecOpenBtn>();
		m.configButton = Button("ConfigButton", ui, null).gameObject;
		m.configButton.AddComponent<ConfigButton>();

		// The examine button, the screens, the fart's particles, the enemy panel with the uses-left
		// monitor, the battle UI, the clock and play time, and the map's name shown once.
		m.actionButton = cube.actionButton = Hidden(Button("ButtonAction", ui, m.PushActionButton));
		m.actionButton.AddComponent<ActionButton>();
		cube.actionText = Label("TextAction", m.actionButton.transform).gameObject;
		m.darkScreen = Fader("ImageDark", ui, new Color(0f, 0f, 0f, 0f)).gameObject;
		m.whiteScreen = Fader("ImageWhite", ui, new Color(1f, 1f, 1f, 0f)).gameObject;
		m.noiseScreen = Ui<Image>("ImageNoise", ui).gameObject;
		m.noiseScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		EventGraphic picture = Ui<EventGraphic>("ImageEventGraphic", ui);
		picture.gameObject.AddComponent<Image>();
		picture.eventGraphic = new[] { new Sprite { name = "picture0" }, new Sprite { name = "picture1" } };
		m.eventGraphic = picture.gameObject;
		Ui<ParticleSystem>("ParticleOnara", ui).Stop();
		NumSprite num = Ui<NumSprite>("num", Ui<kaisuMonitor>("KaisuMonitor", Ui<TekiObjPanel>("TekiObjPanel", ui).transform).transform);
		num.suujiSprite = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
		num.keta = new[] { Ui<Image>("Keta0", num.transform), Ui<Image>("Keta1", num.transform) };
		var battleWindow = Ui<BattleWindow>("BattleWindow", ui);
		battleWindow.panelButtleBtn = Hidden(Panel("PanelButtleBtn", battleWindow.transform));
		battle.battleWindow = battleWindow.gameObject;
		BattleScene(battle);
		Label("NowClock", ui).gameObject.AddComponent<NowClock>().gameObject.AddComponent<BatteryScript>();
		Label("PlayTime", ui).gameObject.AddComponent<PlayTime>();
		ObjectFader mapName = Fader("ImageMapName", ui, Color.white);
		Label("TextMapName", mapName.transform, m.mapName);
		mapName.mapNameMode = mapName.destroyMode = mapName.offSwitch = true;
		mapName.deraytime = 2f;
		Effects(no, ui);
	}

	/// <summary>An event to examine at (x, y): tag "event", a circle to bump into, its check text and script.</summary>
	static GameObject Event(string name, float x, float y, string actionText, params string[] eventText)
	{
		var go = new GameObject(name, typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D)) { tag = "event" };
		go.transform.position = new Vector3(x, y, 0f);
		Events e = go.AddComponent<Events>();
		e.actionText = actionText;
		e.eventText = eventText;
		return go;
	}

	/// <summary>A trigger 20 wide over the map's height, centred at x, with the given tag.</summary>
	static GameObject Area(string name, string tag, float x)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, 20f, 0f);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(20f, 40f);
		box.isTrigger = true;
		return go;
	}

	/// <summary>An empty UI object at (x, y).</summary>
	static Transform Panel(string name, Transform parent, float x = 0f, float y = 0f)
	{
		Transform t = Ui<RectTransform>(name, parent);
		t.localPosition = new Vector3(x, y, 0f);
		return t;
	}

	/// <summary>A menu window, 750 to the left of where it slides in.</summary>
	static Transform Window(string name, Transform parent) { return Panel(name, parent, -750f); }

	/// <summary>Deactivates the component's object and returns it.</summary>
	static GameObject Hidden(Component c)
	{
		c.gameObject.SetActive(false);
		return c.gameObject;
	}

	/// <summary>A button holding T, whose onClick calls click with it.</summary>
	static T Button<T>(string name, Transform parent, Action<T> click) where T : Component
	{
		T c = null;
		c = Button(name, parent, () => click(c)).gameObject.AddComponent<T>();
		return c;
	}

	/// <summary>A hidden status icon that blinks once shown.</summary>
	static GameObject Blinking(string name, Transform parent)
	{
		Image icon = Ui<Image>(name, parent);
		icon.gameObject.AddComponent<Blinker>().enabled = false;
		return Hidden(icon);
	}

	/// <summary>A diary arrow turning the page by step.</summary>
	static GameObject Page(string name, Transform parent, int step, MapManager m)
	{
		NikkiButton b = Button<NikkiButton>(name, parent, s => s.pushPageButton());
		b.keisan = step;
		b.mapManager = m.gameObject;
		return b.gameObject;
	}

	/// <summary>An image of the given colour with an ObjectFader.</summary>
	static ObjectFader Fader(string name, Transform parent, Color color)
	{
		Image image = Ui<Image>(name, parent);
		image.color = color;
		return image.gameObject.AddComponent<ObjectFader>();
	}

	/// <summary>
	/// The enemy prefabs enemy/ene1 to ene127 with placeholder data, for the monster book and battles: enemy 1,
	/// met on every map, takes a new party three hits and hits back hard enough that a second fight needs a heal,
	/// and its money buys one at the shop.
	/// </summary>
	static void Enemies()
	{
		for (int n = 1; n < 128; n++)
		{
			GameObject ene = Host.Prefab("enemy/ene" + n);
			ene.AddComponent<Image>();
			ene.AddComponent<ObjectFader>();
			EnemyStatus s = ene.AddComponent<EnemyStatus>();
			s.Name = "てき" + n;
			s.HP = 30 * n;
			s.weakPoint = n % 4;
			s.kougeki = 40 * n;
			s.exp = 10 * n;
			s.gold = 50 * n;
			s.dokuKiku = s.fuuinKiku = s.sleepKiku = s.onaraKiku = s.mero2Kiku = s.diffHalfKiku = s.attHalfKiku = true;
		}
	}

	/// <summary>
	/// The ending: the credits and the picture scrolling, the UFO and the hero, the last photo, "おしまい" and the
	/// clear time fading in, and the button back to the title.
	/// </summary>
	static void Ending()
	{
		var end = new GameObject("endroleManager").AddComponent<endroleManager>();
		Transform ui = Ui<Canvas>("CanvasEnding", null).transform;
		Panel("endrole", ui);
		Panel("ending1", ui);
		end.ufo = new GameObject("ufo", typeof(SpriteRenderer), typeof(UfoFuwaFuwa));
		new GameObject("player", typeof(SpriteRenderer));
		end.lastPhoto = Fader("ImageLastPhoto", ui, new Color(1f, 1f, 1f, 0f)).gameObject;
		end.oshimai = FadingText("TextOshimai", ui, "おしまい");
		end.playtime = FadingText("TextPlayTime", ui, "");
		end.titleBtn = Hidden(Button("ButtonTitle", ui, end.pushTitle));
	}

	/// <summary>An invisible text with an ObjectFader in text mode.</summary>
	static GameObject FadingText(string name, Transform parent, string text)
	{
		Text t = Label(name, parent, text);
		t.color = new Color(1f, 1f, 1f, 0f);
		t.gameObject.AddComponent<ObjectFader>().textMode = true;
		return t.gameObject;
	}
}
