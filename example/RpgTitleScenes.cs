// The start's title scenes: first (logos, title, menu, save slots), the sound test and the test scripts' scene.
using UnityEngine;
using UnityEngine.UI;

public static partial class RpgScenes
{
	static void First()
	{
		FirstManager fm = new GameObject("FirstManager").AddComponent<FirstManager>();
		fm.sevenlogo = TitleFader("sevenlogo");
		fm.yu3sevenlogo = TitleFader("yu3sevenlogo");
		fm.titleImage = TitleFader("titleImage");
		fm.story = TitleFader("story");
		fm.hajimeruBtn = Button("ButtonHajimeru", null, fm.pushHajimeru).gameObject;
		fm.hajimeruBtn.SetActive(false);

		// The menu; btns 1 (a save), 2 and 3 (a clear) and 7 (the autosave) show when unlocked.
		fm.panel = new GameObject("PanelMenu", typeof(RectTransform));
		Transform menu = fm.panel.transform;
		fm.btns = new[]
		{
			Button("ButtonHajimekara", menu, fm.pushHajimekara).gameObject,
			Button("ButtonTsudukikara", menu, fm.pushTsudukikara).gameObject,
			Button("ButtonTuyokute", menu, fm.pushTuyoHajikara).gameObject,
			Button("ButtonSoundTest", menu, fm.pushSoundTest).gameObject,
			Button("ButtonIap", menu, fm.pushIap).gameObject,
			Button("ButtonKousikiSite", menu, fm.kousikiSite).gameObject,
			Button("ButtonGarteriaSite", menu, fm.garteriaSite).gameObject,
			Button("ButtonAutoSave", menu, fm.autoSaveLoad).gameObject,
		};
		foreach (int i in new[] { 1, 2, 3, 7 }) fm.btns[i].SetActive(false);
		fm.koukokuKesitaiBtn = fm.btns[4];
		Button("ButtonMovieAd", menu, fm.gameObject.AddComponent<UnityAdsExample>().playAd);
		new GameObject("MovieAdManager", typeof(MovieAdManager));
		fm.panel.SetActive(false);

		// The continue and strong-new-game windows wait off screen; each slot button is its note.
		Transform save = TitleWindow("SaveWindow", 1000f, 0f);
		SaveSlots(save, 1, fm.notes);
		Button load = Button("ButtonLoad", save, null);
		load.onClick.AddListener(load.gameObject.AddComponent<LoadUse>().pushLoadUse);
		Button("ButtonTsudukiClose", save, fm.pushTsudukiClose);
		Transform tuyo = TitleWindow("tuyokuteNewGame", -1000f, 0f);
		SaveSlots(tuyo, 11, fm.notes);
		Button strong = Button("ButtonStrongStart", tuyo, null);
		strong.onClick.AddListener(strong.gameObject.AddComponent<strongNewGame>().pushStrongStart);
		Button("ButtonTuyoClose", tuyo, fm.pushTuyoHajiClose);

		// The purchase window: the store calls kakinSeikou or kakinSippai; the store's stand-in always fails.
		Transform iap = TitleWindow("iap", 0f, -1200f);
		Button("ButtonIapClose", iap, fm.pushIapClose);
		Button<UnityEngine.Purchasing.IAPButton>("ButtonIapBuy", iap, b => b.Purchase()).onPurchaseFailed.AddListener(fm.kakinSippai);
		fm.seikouPanel = Ui<Image>("PanelSeikou", iap).gameObject;
		fm.sippaiPanel = Ui<Image>("PanelSippai", iap).gameObject;
		fm.seikouPanel.SetActive(false);
		fm.sippaiPanel.SetActive(false);
		new GameObject("NendAdBanner", typeof(NendUnityPlugin.AD.NendAdBanner));
	}

	/// <summary>A transparent image that its ObjectFader fades in and out.</summary>
	static GameObject TitleFader(string name)
	{
		Image image = Ui<Image>(name, null);
		image.color = new Color(1f, 1f, 1f, 0f);
		image.gameObject.AddComponent<ObjectFader>();
		return image.gameObject;
	}

	static Transform TitleWindow(string name, float x, float y)
	{
		Transform t = Ui<Image>(name, null).transform;
		t.localPosition = new Vector3(x, y, 0f);
		return t;
	}

	/// <summary>Ten SaveButtons numbered from first, sharing the window's cursor and its texts Name, Date and Data.</summary>
	static void SaveSlots(Transform window, int first, GameObject[] notes)
	{
		GameObject cursol = new GameObject("Cursol", typeof(RectTransform));
		cursol.transform.SetParent(window, false);
		GameObject nameDisp = Label("Name", window).gameObject, date = Label("Date", window).gameObject, data = Label("Data", window).gameObject;
		for (int i = 0; i < 10; i++)
		{
			Button b = Button("SaveButton" + (first + i), window, null);
			b.transform.localPosition = new Vector3(0f, -60f * i, 0f);
			SaveButton s = b.gameObject.AddComponent<SaveButton>();
			s.itemNo = first + i;
			s.itemName = "ノート" + (i + 1);
			s.cursol = cursol;
			s.nameDisp = nameDisp;
			s.Date = date;
			s.Data = data;
			b.onClick.AddListener(s.pushItemButton);
			notes[first - 1 + i] = b.gameObject;
		}
	}

	/// <summary>The test scripts: LogTest logs the touches, test its number, and ButtonFade fades to a scene that isn't there.</summary>
	static void Test()
	{
		new GameObject("TestScripts", typeof(TouchEventHandler), typeof(LogTest), typeof(test));
		Button<FadeSample>("ButtonFade", null, f => f.FadeScene());
	}

	/// <summary>Side a holds tracks bgm1–bgm5, side b bgm6–bgm10.</summary>
	static void Soundtrack(string side)
	{
		Button play = Button("ButtonPlay", null, null);
		MusicPlayBtn player = play.gameObject.AddComponent<MusicPlayBtn>();
		play.onClick.AddListener(player.pushPlayBtn);
		Button("ButtonSideA", null, player.pushsideA);
		Button("ButtonSideB", null, player.pushsideB);
		Button("ButtonTitle", null, player.pushTitle);
		GameObject cursol = new GameObject("Cursol", typeof(RectTransform));
		GameObject nameDisp = Label("MusicName", null).gameObject, desc = Label("MusicDesc", null).gameObject;
		int first = side == "a" ? 1 : 6;
		for (int i = 0; i < 5; i++)
		{
			Button b = Button("Track" + (i + 1), null, null);
			musicButton m = b.gameObject.AddComponent<musicButton>();
			m.itemNo = i;
			m.itemName = "bgm" + (first + i);
			m.itemData = "サイド" + side.ToUpper() + " " + (i + 1) + "きょくめ";
			m.playBtn = play.gameObject;
			m.cursol = cursol;
			m.nameDisp = nameDisp;
			m.Desc = desc;
			m.musicFile = Clips(new[] { m.itemName })[0];
			b.onClick.AddListener(m.pushMusicButton);
		}
	}
}
