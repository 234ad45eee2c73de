/*
 * Runs the title scene. Update waits for the splash screen to end and then runs the startup once.
 * That startup reads save counters into CacheData, hides the banner ad for buyers, greys out empty
 * save slots, starts the title music and reveals menu buttons. It then runs a timed logo sequence
 * that ends by showing the main panel. The push handlers hide that panel, slide sub-windows in and
 * out through FlagManager, or hand off to FadeManager. FlagManager.restartFlag is shared state:
 * splashEnd sets it, so later visits to this scene play the short intro.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstManager : MonoBehaviour
{

	/// <summary>
	/// Scratch values used only by autoSaveLoad: the slot number and each stored 0/1 flag read back
	/// before it is turned into a bool.
	/// </summary>
	int sNo,boolint;
	/// <summary>
	/// Guards Update so the startup runs a single time; logoStart also sets it.
	/// </summary>
	public bool startFlag = false;
	/// <summary>
	/// Lets logoStart run its sequence once even though it is reached from more than one place.
	/// </summary>
	public bool logoStartFlag = false;

	//UI
	public GameObject sevenlogo;
	public GameObject yu3sevenlogo;
	public GameObject titleImage;
	public GameObject[] btns = new GameObject[7]; 
	public GameObject panel;
	public GameObject story;
	public GameObject hajimeruBtn;
	public GameObject seikouPanel;
	public GameObject sippaiPanel;
	public GameObject koukokuKesitaiBtn;
	public GameObject loadCursol;
	public GameObject tuyoCursol;
	/// <summary>
	/// Twenty entries cover ten save slots twice: entries 0–9 and 10–19 both map to slots 1–10.
	/// </summary>
	public GameObject[] notes = new GameObject[20]; 
		
	void Awake ()
	{

	}
	void Start(){

		// Seeds the selection indexes. strongNewGame subtracts 10 from nowSelect[7], so the
		// default of 11 selects save slot 1.
		SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[1] = 1;
		SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[7] = 11;
	}

	void Update()
	{			
		// Waits until Unity's splash screen has finished before touching audio or UI.
		if(!Application.isShowingSplashScreen && startFlag == false){
			startFlag = true;
		 	TitleStart();
			logoStart();	
		}
	}

	//開封コードを実行、確認したらコールされて
	public void  kakinSeikou(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47",1f);
		seikouPanel.SetActive(true);
		// Persisting AD_OFF makes TitleStart hide the banner on every later launch, not only in
		// this session.
		SaveData.SetInt("AD_OFF",1);
		SaveData.Save();
		// Looks up the banner by its scene object name, the same way TitleStart does.
		GameObject nend = GameObject.Find("NendAdBanner");
		NendUnityPlugin.AD.NendAdBanner nendObj = nend.GetComponent (typeof(NendUnityPlugin.AD.NendAdBanner)) as NendUnityPlugin.AD.NendAdBanner;
		nendObj.Pause();
		nendObj.Hide();
		koukokuKesitaiBtn.SetActive(false);
	}
	
	//開封コードを実行、確認したらコールされて
	public void  kakinSippai(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14",1f);
		sippaiPanel.SetActive(true);
	}

	void  TitleStart (){
		//最初のみだけど
		CacheData.Entity.saveCounter = SaveData.GetInt ("SAVE_COUNTER", 0);
		CacheData.Entity.clearCount = SaveData.GetInt ("CLEAR_COUNT", 0);
		CacheData.Entity.adOff        = SaveData.GetInt("AD_OFF", 0);
		Debug.Log("POINT:1");
		GameObject nend = GameObject.Find("NendAdBanner");
		// Only the value 1 counts as paid; any other stored value keeps the banner visible.
		if(CacheData.Entity.adOff == 1){
			Debug.Log("支払い済み");
			NendUnityPlugin.AD.NendAdBanner nendObj = nend.GetComponent (typeof(NendUnityPlugin.AD.NendAdBanner)) as NendUnityPlugin.AD.NendAdBanner;
			nendObj.Pause();
			nendObj.Hide();
			koukokuKesitaiBtn.SetActive(false);
		}
		for(int i=0;i<20;i++) {
			int n = i;
			// Folds the second set of notes back onto slots 1–10; for example, i=13 gives n=3,
			// which checks SAVE_DATE_4.
			if(n > 9) n -= 10;
			// A slot counts as empty when its date key is missing and the default "no" comes back;
			// its note then gets neither image nor click.
			if(SaveData.GetString("SAVE_DATE_"+(n+1),"no") == "no"){
				notes[i].GetComponent<Image>().enabled = false;
				notes[i].GetComponent<Button>().enabled = false;
			}
		}
		Debug.Log("POINT:2");
		SingletonMonoBehaviour<AudioManager>.Instance.titleBgmInit();
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm1",0.9f);
		Debug.Log("POINT:3");
		// Any completed clear unlocks buttons 2 and 3, and any prior save unlocks button 1.
		if(CacheData.Entity.clearCount > 0) {
			btns[2].SetActive(true);
			btns[3].SetActive(true);
		}
		if(CacheData.Entity.saveCounter > 0) {
			btns[1].SetActive(true);
		}
		// Slot 11 is the slot autoSaveLoad reads from.
		if(SaveData.GetString("SAVE_DATE_11","no") != "no" ){
			btns[7].SetActive(true);
		}
		//一応
		SingletonMonoBehaviour<FlagManager>.Instance.saveDispUpdate[0] = true;
		SingletonMonoBehaviour<FlagManager>.Instance.saveDispUpdate[10] = true;
		// Update calls logoStart straight after this method. Whichever call arrives first starts
		// the sequence, and logoStartFlag turns the later one into a no-op.
		if(SingletonMonoBehaviour<FlagManager>.Instance.restartFlag == true){
			logoStart();
		}else{
			StartCoroutine(this.DelayMethod(5f, logoStart));	
		}
	}

	void logoStart () {
		if(logoStartFlag == false){
			logoStartFlag = true;
			startFlag = true;
			// A returning player sees only the title fade-in (at 1 second), with the panel at 2
			// seconds.
			if(SingletonMonoBehaviour<FlagManager>.Instance.restartFlag == true){
				StartCoroutine(this.DelayMethod(1f, fadeSwitcher,true, titleImage));
				StartCoroutine(this.DelayMethod(2f, splashEnd));
			}else{
				// The first-launch timeline: first logo in at 1 s and out at 5 s, second logo in
				// at 6 s and out at 10 s, title in at 12 s, panel at 15 s.
				StartCoroutine(this.DelayMethod(1f, fadeSwitcher,true, sevenlogo));
				StartCoroutine(this.DelayMethod(5f, fadeSwitcher,false, sevenlogo));
				StartCoroutine(this.DelayMethod(6f, fadeSwitcher,true, yu3sevenlogo));
				StartCoroutine(this.DelayMethod(10f, fadeSwitcher,false, yu3sevenlogo));
				StartCoroutine(this.DelayMethod(12f, fadeSwitcher,true, titleImage));
				StartCoroutine(this.DelayMethod(15f, splashEnd));
			}	
		}
	}

	/// <summary>
	/// Only raises the switch flag on the object's ObjectFader; that component does the actual
	/// fade, so every target object needs one.
	/// </summary>
	void fadeSwitcher(bool onoff, GameObject obj ) {
		if(onoff){
			obj.GetComponent<ObjectFader>().onSwitch = true;
		}else{
			obj.GetComponent<ObjectFader>().offSwitch = true;
		}
	}
	
	
	void  splashEnd (){
		Debug.Log("splashEnd");
		// Marks the intro as seen so the short path is used from now on.
		SingletonMonoBehaviour<FlagManager>.Instance.restartFlag = true;
		panel.SetActive(true);
	}

	void  hajimeruPut (){
		hajimeruBtn.SetActive(true);
	}
	//はじめから
	public void  pushHajimekara (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47",0.8f);
		panel.SetActive(false);
		StartCoroutine(this.DelayMethod(0.1f, fadeSwitcher,false, titleImage));
		StartCoroutine(this.DelayMethod(3f, fadeSwitcher,true, story));
		// The start button appears 10 seconds after the click, leaving time for the story to fade
		// in at 3 seconds.
		StartCoroutine(this.DelayMethod(10f, hajimeruPut));
	}

	//はじめる
	public void  pushHajimeru (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47",0.8f);
		hajimeruBtn.SetActive(false);
		// Clears the cached game state before a new game, then loads map3 directly.
		CacheData.Entity.Refresh();
		SingletonMonoBehaviour<FlagManager>.Instance.gameMode = true;
		FadeManager.Instance.LoadLevel("map3", 2.0f,true);
	}

	//つづきから
	public void  pushTsudukikara (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1",0.8f);
		panel.SetActive(false);
		// The window slides by -1000 on x, and pushTsudukiClose moves it back by +1000; the two
		// offsets must stay equal and opposite or the window drifts.
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2("SaveWindow",-1000, 0, 0.2f);
	}
	//つづきからClose
	public void  pushTsudukiClose (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se2",0.8f);
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2("SaveWindow",1000, 0, 0.2f);
		panel.SetActive(true);
	}



	//でコンプリからの購入
	public void  pushIap (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1",0.8f);
		panel.SetActive(false);
		// Moves up 1200 here and down 1200 in pushIapClose, which also hides both result panels so
		// the next purchase opens clean.
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2("iap",0,+1200, 0.2f);
	}
	//でコンプリからの購入
	public void  pushIapClose (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se2",0.8f);
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2("iap",0,-1200, 0.2f);
		seikouPanel.SetActive(false);
		sippaiPanel.SetActive(false);
		panel.SetActive(true);
	}	


	//でコンプリからの強くてニューゲーム
	public void  pushTuyoHajikara (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1",0.8f);
		panel.SetActive(false);
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2("tuyokuteNewGame",1000, 0, 0.2f);
	}
	public void  pushTuyoHajiClose (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se2",0.8f);
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2("tuyokuteNewGame", -1000, 0, 0.2f);
		panel.SetActive(true);
	}	



	public void  pushSoundTest (){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1",0.8f);
		FadeManager.Instance.LoadLevel("soundtrack-a", 0.5f, true);

	}	

	public void  kousikiSite (){
		Application.OpenURL("http://game-site.example/");
	}
	public void  garteriaSite (){
		Application.OpenURL("http://partner-studio.example/");
	}

	public void  autoSaveLoad (){
		//セーブからのでスプリクト取ってくる
		panel.SetActive(false);
		// The slot number is fixed at 11, so every key read below ends in "_11", for example
		// NOW_HP_11.
		sNo = 11;

		// Each field takes its stored value or the default given here when the key is absent.
		CacheData.Entity.nowMapName = SaveData.GetString ("NOW_MAP_NAME_" + sNo, string.Empty);
	    CacheData.Entity.nowMapNo = SaveData.GetInt("NOW_MAP_NO_" + sNo, 0);
	    CacheData.Entity.tpX  = SaveData.GetFloat ("TPX_" + sNo, 0f);
	    CacheData.Entity.tpY  = SaveData.GetFloat ("TPY_" + sNo, 0f);
	    CacheData.Entity.wpX  = SaveData.GetFloat ("TPX_" + sNo, 0f);
	    CacheData.Entity.wpY  = SaveData.GetFloat ("TPY_" + sNo, 0f);
	    CacheData.Entity.spX = SaveData.GetFloat ("SPX_" + sNo, 39.5f);
	    CacheData.Entity.spY = SaveData.GetFloat ("SPY_" + sNo, 40.6f);
	   CacheData.Entity.actionX = SaveData.GetFloat ("ACTX_" + sNo, 0f);
	    CacheData.Entity.actionY = SaveData.GetFloat ("ACTY_" + sNo, -250f);
	    CacheData.Entity.parsecX = SaveData.GetFloat ("PSCX_" + sNo, 285f);
	    CacheData.Entity.parsecY = SaveData.GetFloat ("PSCY_" + sNo, -450f);
	    CacheData.Entity.nowBgm = SaveData.GetInt("NOW_BGM_" + sNo, 0);
	    CacheData.Entity.enemyZone = SaveData.GetInt("ENEMY_ZONE_" + sNo, 0);
	    CacheData.Entity.stGold = SaveData.GetInt("ST_GOLD_" + sNo, 0);
	    CacheData.Entity.goldPool = SaveData.GetInt("GOLD_POOL_" + sNo, 0);
	    CacheData.Entity.nowHp  = SaveData.GetInt("NOW_HP_" + sNo, 0);
	    CacheData.Entity.nowMp  = SaveData.GetInt("NOW_MP_" + sNo, 0);
	    CacheData.Entity.maxHp  = SaveData.GetInt("MAX_HP_" + sNo, 0);
	    CacheData.Entity.maxMp  = SaveData.GetInt("MAX_MP_" + sNo, 0);
	    CacheData.Entity.nowExp  = SaveData.GetInt("NOW_EXP_" + sNo, 0);
	    CacheData.Entity.level  = SaveData.GetInt("LEVEL_" + sNo, 0);
	    CacheData.Entity.nextExp  = SaveData.GetInt("NEXT_EXP_" + sNo, 0);
	    CacheData.Entity.shinkoudo  = SaveData.GetInt("SHINKOUDO_" + sNo, 0);
		CacheData.Entity.nowPlanetNo  = SaveData.GetInt("NOW_PLANET_NO_" + sNo, 0);


		// Boolean arrays are stored as ints; only 1 becomes true. The loop counts (512, 10, 128,
		// 16, 64, 20, 3) must not exceed the sizes of the CacheData arrays.
		for (int i = 0; i < 512; i++) { 
			boolint = SaveData.GetInt ("GAME_FLAG" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.gameFlag[i] = true;
			}else{
				CacheData.Entity.gameFlag[i] = false;
			}
		}
		for (int i = 0; i < 10; i++) { 
			boolint = SaveData.GetInt ("APURI_FLAG" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.apuriFlag[i] = true;
			}else{
				CacheData.Entity.apuriFlag[i] = false;
			}
		}
		for (int i = 0; i < 128; i++) { 
			CacheData.Entity.tekiBeat[i] = SaveData.GetInt ("TEKI_BEAT" + i + "_" + sNo, 0);
		}
		for (int i = 0; i < 16; i++) { 
			CacheData.Entity.gameVars[i] = SaveData.GetInt ("GAME_VARS" + i + "_" + sNo, 0);
		}
		for (int i = 0; i < 64; i++) { 
			CacheData.Entity.nikki[i] = SaveData.GetInt ("NIKKI" + i + "_" + sNo, 0);
		}
		for (int i = 0; i < 20; i++) { 
			CacheData.Entity.items[i] = SaveData.GetInt ("ITEMS" + i + "_" + sNo, 0);
			boolint = SaveData.GetInt ("ITEM_FLAG" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.itemFlag[i] = true;
			}else{
				CacheData.Entity.itemFlag[i] = false;
			}
			boolint = SaveData.GetInt ("SOUBI_FLAG" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.soubiFlag[i] = true;
			}else{
				CacheData.Entity.soubiFlag[i] = false;
			}
			CacheData.Entity.soubiShiteru[i] = SaveData.GetInt ("SOUBI_SHITERU" + i + "_" + sNo, 0);
			
			boolint = SaveData.GetInt ("DAIJI" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.daiji[i] = true;
			}else{
				CacheData.Entity.daiji[i] = false;
			}
			
			boolint = SaveData.GetInt ("MAGIC" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.magic[i] = true;
			}else{
				CacheData.Entity.magic[i] = false;
			}
		}
		for (int i = 0; i < 3; i++) { 
			CacheData.Entity.moyoosi[i] = SaveData.GetInt ("MOYOOSI" + i + "_" + sNo, 0);
			CacheData.Entity.soubi[i] = SaveData.GetInt ("SOUBI" + i + "_" + sNo, 0);
			boolint = SaveData.GetInt ("TOIREIKITAI" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.toireikitai[i] = true;
			}else{
				CacheData.Entity.toireikitai[i] = false;
			}
			boolint = SaveData.GetInt ("KAZEHIITERU" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.kazehiiteru[i] = true;
			}else{
				CacheData.Entity.kazehiiteru[i] = false;
			}
			boolint = SaveData.GetInt ("DOKU" + i + "_" + sNo, 0);
			if(boolint == 1){
				CacheData.Entity.doku[i] = true;
			}else{
				CacheData.Entity.doku[i] = false;
			}
			CacheData.Entity.gaman[i] = SaveData.GetInt ("GAMAN" + i + "_" + sNo, 0);
			CacheData.Entity.kougeki[i] = SaveData.GetInt ("KOUGEKI" + i + "_" + sNo, 0);
		}

		Debug.Log("11番（オートセーブ）をロード！");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47",1f);
		// These flags are set before the scene change so the next scene can see that a load
		// happened.
		SingletonMonoBehaviour<FlagManager>.Instance.loadSitaFlag = true;
		SingletonMonoBehaviour<FlagManager>.Instance.gameMode = true;
		// The scene name is built from the saved map number; for example, 5 loads "map5" and a
		// missing key loads "map0".
		FadeManager.Instance.LoadLevel("map" + CacheData.Entity.nowMapNo, 2.0f, true);

	}	

}
