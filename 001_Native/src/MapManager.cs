/*
 * Runs the screen-level flow of one map scene. Start caches the map number and name, picks or
 * resumes background music, rebuilds the party, ailment and equipment displays, then either starts
 * the map's entry event or frees the player, and autosaves unless the scene came from a load.
 * After that, the public Push… methods act as button handlers, and OnPress, registered with
 * TouchEventHandler, turns taps into text paging or battle key releases. All of them share state
 * through the FlagManager and BattleManager singletons and CacheData.Entity, where flags such as
 * menuMode, eventMode, parsecMode and idouDekiru decide which handler acts. Each open call
 * (pushMenuButton, PushHirakuButton, pushPscBtn) therefore has a closing counterpart that must put
 * those flags and positions back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// When set, Start clears gameFlag[7] and makes mapEventSwitch the lock-on target before
    /// anything else runs; a load later in Start sets gameFlag[7] back to true.
    /// </summary>
    public bool zettaiMapEvent = false;
    /// <summary>
    /// Copied into CacheData.Entity.nowMapNo in Start. Music and entry-event code then read that
    /// cached copy, with maps 14 and 36 special-cased. Value 24 changes how the ailment head icons
    /// are shown.
    /// </summary>
    public int mapNumber;
    public string mapName;
    public float mapSizeX;
    public float mapSizeY;
    public float bouyaSpeed;
    /// <summary>
    /// Track number played on a fresh entry. 0 leaves the current music alone, and on map 14 story
    /// flags can replace it before it plays.
    /// </summary>
    public int bgmNo;
    /// <summary>
    /// Passed to AudioManager.bgmSetting in Start before any track is played by name.
    /// </summary>
    public AudioClip[] bgmArray;
    /// <summary>
    /// Index into gameFlag: while that flag is false and mapEventSwitch is assigned, autoEventExec
    /// starts the map event on entry.
    /// </summary>
    public int mapEventEndFlag = 375;

    public Sprite[] bbgSet;
    public int[] bbgTekiRate;

    /// <summary>
    /// Optional object with an Events component. Whether it is assigned decides if entering the map
    /// starts an event, and its noWindowFlag decides whether the event text panel slides in.
    /// </summary>
    public GameObject mapEventSwitch;
    public Canvas canvasJoyStick;
    public Canvas canvasUI;
    public GameObject panelYesNo;
    public GameObject configButton;
    public GameObject parsecButton;
    public GameObject parsecManager;
    public GameObject parsecMapPointer;
    /// <summary>
    /// Needs an ObjectFader for the fade helpers and an Image for the direct colour changes made by
    /// the menu and phone code.
    /// </summary>
    public GameObject darkScreen;
    /// <summary>
    /// Needs an ObjectFader for whiteOut/whiteIn and an Image for the colour steps in magicFlash.
    /// </summary>
    public GameObject whiteScreen;
    public GameObject noiseScreen;
    public GameObject eventGraphic;
    public GameObject checkIcon;
    public GameObject hirakuButton;
    public GameObject tojiruButton;
    public GameObject statPanel;
    public GameObject panelMenuButtons;
    public GameObject actionButton;
    public GameObject eventTextWindow;
    /// <summary>
    /// Must carry a MovingCube component, whose lockOnRock flag lockOnUnRock clears.
    /// </summary>
    public GameObject player;
    public GameObject wakato;
    public GameObject yuuko;
    public GameObject npc;
    public GameObject bouyaStatArea;
    public GameObject wakatoStatArea;
    public GameObject yuukoStatArea;
    public GameObject mpArea;
    public GameObject npcStatArea;
    public GameObject npcIcon;
    public GameObject npcName;
    public GameObject npcStatus;
    public GameObject textLevel;
    public GameObject okodukai;
    public GameObject hpSuuji;
    public GameObject mpSuuji;
    public GameObject hpGraph;
    public GameObject mpGraph;

    //ここからメニュー系
    public GameObject hozonButton;
    public GameObject douguButton;
    public GameObject mahouButton;
    public GameObject soubiButton;
    public GameObject daijiButton;
    public GameObject nikkiButton;

    public GameObject saveWindow;
    public GameObject saveBtn;
    public GameObject itemWindow;
    public GameObject magicWindow;
    public GameObject soubiWindow;
    public GameObject daijiWindow;
    public GameObject nikkiWindow;

    public GameObject kaimonoSlider;
    public GameObject nikkiTitle;
    public GameObject nikkiNaiyo;
    public GameObject nikkiNext;
    public GameObject nikkiPrev;

    /// <summary>
    /// These five arrays hold one slot per party member, indexed 0 to 2 in the same order as
    /// gameFlag[0..2], soubi and the ailment arrays in CacheData.
    /// </summary>
    public GameObject[] kazeDisp = new GameObject[3];
    public GameObject[] kazeStatDisp = new GameObject[3];
    public GameObject[] toileDisp = new GameObject[3];
    public GameObject[] toileStatDisp = new GameObject[3];
    public GameObject[] dokuStatDisp = new GameObject[3];

    /// <summary>
    /// Indexed by equipment id from CacheData.Entity.soubi. Ids 0–9 are handled as weapons, 10–19
    /// as armour, and 20 as nothing equipped; both readers test for 20 before indexing.
    /// </summary>
    public GameObject[] soubiButtons = new GameObject[20];
    public GameObject[] soubiSuruBtn = new GameObject[3];
    public GameObject[] soubiShiteruIcons = new GameObject[3];

    /// <summary>
    /// Eight badges; badge i is shown when gameFlag[201 + i] is set.
    /// </summary>
    public GameObject[] monsyous = new GameObject[8];
    /// <summary>
    /// Per-member text built by soubiTokaStatusUpdate.
    /// </summary>
    public GameObject[] minnaStatus = new GameObject[3];

    // Use this for initialization
    void Start()
    {
		if(zettaiMapEvent){
			CacheData.Entity.gameFlag[7] = false;
			Debug.Log("gameFlag7をOFF");
			// PushActionButton later reads the Events component of whatever lockonEvent points at.
			FlagManager.Instance.lockonEvent = mapEventSwitch;
		}
        
        Application.targetFrameRate = 60;
        FlagManager.Instance.gameMode = true;


        //今のマップが、ゲームキャンバスと同じ大きさになるよう調整
        canvasJoyStick.GetComponent<RectTransform>().sizeDelta = canvasUI.GetComponent<RectTransform>().sizeDelta;

        //データキャッシュにマップ番号格納。敵でないフラグはリセット。
        CacheData.Entity.nowMapNo = mapNumber;
        CacheData.Entity.nowMapName = mapName;
        // Registers this map's clips before the PlayBGM calls below look tracks up by name.
        AudioManager.Instance.bgmSetting(bgmArray);

        FlagManager.Instance.resetFlags();

        // After a load, the saved track in nowBgm is resumed instead of this map's bgmNo. A saved
        // 0 means no music, so the current track fades out over 0.3 seconds.
        if (FlagManager.Instance.loadSitaFlag)
        {
            Debug.Log("★ロードした！");
            CacheData.Entity.gameFlag[7] = true;

            if(CacheData.Entity.nowBgm == 0)
            {
                AudioManager.Instance.FadeOutBGM(0.3f);
            }
            else
            {
                // Track names are "bgm" plus the number; for example, nowBgm 12 plays "bgm12".
                AudioManager.Instance.PlayBGM("bgm" + (CacheData.Entity.nowBgm), 0.9f);
            }

            FlagManager.Instance.restartFlag = false;            
        }
        else
        {
            Debug.Log("★ロードしてない！");

            //ロードした時には5番は流さない。
            if (bgmNo != 0)
            {
                // Example: entering map 14 with gameFlag[325] set plays bgm10 even if
                // gameFlag[236] is also set, because the 325 test comes first. With neither flag
                // set, the inspector's bgmNo is kept.
                if (CacheData.Entity.nowMapNo == 14)
                {
                    if (CacheData.Entity.gameFlag[325])
                    {
                        bgmNo = 10;
                    }else if (CacheData.Entity.gameFlag[236])
                    {
                        bgmNo = 37;
                    }
                }
                // When gameFlag[16] or gameFlag[18] is set, the music is not changed and nowBgm
                // keeps its earlier value, so a later load resumes that older track.
                if (!CacheData.Entity.gameFlag[16] && !CacheData.Entity.gameFlag[18])
                {
                    AudioManager.Instance.PlayBGM("bgm" + bgmNo, 0.9f);
                    CacheData.Entity.nowBgm = bgmNo;
                }
                    
                

            }
        }
        //レベル、HP,MPの表示を更新

        FlagManager.Instance.statDispUpdate = true;

        // From here on, screen touches reach OnPress, which pages event text and releases battle
        // key waits.
        TouchEventHandler.Instance.onPress += OnPress;
        ExpLevelUpDate();

        // gameVars[10] holds an NPC number. Any positive value means an NPC is present, and the
        // same test gates the NPC sprite, status area and icon throughout this class.
        if (CacheData.Entity.gameVars[10] > 0)
        {
            FlagManager.Instance.yoninmeReset();
        }
        //ゲーム開始時に仲間がいなければメニューボタンから選択できないように
        nakamaUpDate();

        //装備などによるステータスの表示を更新（FlagManagerのStartには入れられない）
        soubiTokaStatusUpdate();

        //トイレ最終マップで最初のポン出しをやめる
        if(mapNumber == 24)
        {
            // On map 24, any member's toilet or cold state lights only head icon 0, while the
            // per-member status marks still use index i. On other maps, icon i belongs to member
            // i.
            for(int i = 0; i < 3; i++)
            {
                if (CacheData.Entity.toireikitai[i])
                {
                    toileDisp[0].SetActive(true);
                    toileDisp[0].GetComponent<Blinker>().enabled = true;
                    toileStatDisp[i].SetActive(true);
                }
                if (CacheData.Entity.kazehiiteru[i])
                {
                    kazeDisp[0].SetActive(true);
                    kazeDisp[0].GetComponent<Blinker>().enabled = true;
                    kazeStatDisp[i].SetActive(true);
                }
                if (CacheData.Entity.doku[i])
                {
                    dokuStatDisp[i].SetActive(true);
                }
            }

        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (CacheData.Entity.toireikitai[i])
                {
                    toileDisp[i].SetActive(true);
                    toileDisp[i].GetComponent<Blinker>().enabled = true;
                    toileStatDisp[i].SetActive(true);
                }
                if (CacheData.Entity.kazehiiteru[i])
                {
                    kazeDisp[i].SetActive(true);
                    kazeDisp[i].GetComponent<Blinker>().enabled = true;
                    kazeStatDisp[i].SetActive(true);
                }
                if (CacheData.Entity.doku[i])
                {
                    dokuStatDisp[i].SetActive(true);
                }
            }
        }        

        // Runs after the status displays are built, because an entry event may hide the action
        // button and slide the status panel out.
        autoEventExec();

        //起動時に敵以外到着タイムセット
        FlagManager.Instance.tekidenai = Random.Range(50,350);

        // Random.Range with int arguments excludes the upper bound, so the value lies between 50
        // and 349.
        Debug.Log("敵でないタイムセット:" + FlagManager.Instance.tekidenai);

        // Resets the cursor slots 2 to 4 of nowSelect. Slot 1, the save window's chosen slot, is
        // left as it is.
        FlagManager.Instance.nowSelect[2] = 0;
        FlagManager.Instance.nowSelect[3] = 0;
        FlagManager.Instance.nowSelect[4] = 0;
        FlagManager.Instance.nowSelect[4] = 0;
        // Replaces the inspector reference with a lookup by object name. autoEventExec, called
        // earlier in Start, still used the inspector value.
        configButton = GameObject.Find("ConfigButton");
        // A scene entered through a load clears the flag and skips the autosave. Any other entry
        // saves at once, after music, displays and the entry event are set up.
        if (FlagManager.Instance.loadSitaFlag)
        {
            FlagManager.Instance.loadSitaFlag = false;
        }
        else
        {
            FlagManager.Instance.autoSaving();
        }
    }

    /// <summary>
    /// Starts the entry event on map 36, or when mapEventSwitch is assigned and its end flag is
    /// still false. In that case it blocks movement and calls eventStart after 0.05 seconds;
    /// otherwise it frees the lock-on and shows the open button.
    /// </summary>
    public void autoEventExec()
    {
        FlagManager.Instance.eventWaitTimeFlag = false;

        if (CacheData.Entity.nowMapNo == 36 || (mapEventSwitch && !CacheData.Entity.gameFlag[mapEventEndFlag]))
        {
            actionButton.SetActive(false);
            // Map 36 passes the test above even without a switch, yet its Events component is read
            // here, so map 36 relies on mapEventSwitch being assigned.
            if (!mapEventSwitch.GetComponent<Events>().noWindowFlag)
            {
                statPanel.GetComponent<PanelSlider>().SlideInOut(1);
                parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(false);
                configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(false);
                FlagManager.Instance.ObjectMover("PanelEventText", 0f, 0f, 0.3f);
            }
            FlagManager.Instance.idouDekiru = false;
            // eventStart receives true here, while the action-button path passes false, so
            // EventInit can tell the map's own event from a player-triggered one.
            StartCoroutine(this.DelayMethod(0.05f, eventStart, true));
        }
        else
        {
            lockOnUnRock();
            hirakuButton.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the two companions from gameFlag[1] and gameFlag[2], with the MP area following
    /// gameFlag[2]. An NPC is shown only when gameVars[10] is positive: its sprite is chosen by the
    /// Animator's npc_no integer, and its name and status text come from FlagManager.
    /// </summary>
    public void nakamaUpDate()
    {
        wakato.SetActive(CacheData.Entity.gameFlag[1]);
        yuuko.SetActive(CacheData.Entity.gameFlag[2]);
        mpArea.SetActive(CacheData.Entity.gameFlag[2]);
        if (CacheData.Entity.gameVars[10] > 0)
        {
            npc.SetActive(true);
            npc.GetComponent<Animator>().SetInteger("npc_no", CacheData.Entity.gameVars[10]);
            npcName.GetComponent<Text>().text = FlagManager.Instance.NpcName;
            npcStatus.GetComponent<Text>().text = FlagManager.Instance.NpcStatus;
        }
        else
        {
            //NPCがいなカックポジションにしておく(初期値)
            npc.SetActive(false);
        }
    }

    /// <summary>
    /// Clears MovingCube.lockOnRock on the player; autoEventExec and eventEndSyori call it once no
    /// event holds the player.
    /// </summary>
    public void lockOnUnRock()
    {
        this.player.GetComponent<MovingCube>().lockOnRock = false;
    }

    /// <summary>
    /// Each fade helper sets the target alpha on its screen's ObjectFader and raises one switch:
    /// the Out variants raise offSwitch, the In variants onSwitch. alpha defaults to 1.
    /// </summary>
    public void darkOut(float alpha = 1f)
    {
        this.darkScreen.GetComponent<ObjectFader>().onAlpha = alpha;
        this.darkScreen.GetComponent<ObjectFader>().offSwitch = true;
    }
    public void darkIn(float alpha = 1f)
    {
        this.darkScreen.GetComponent<ObjectFader>().onAlpha = alpha;
        this.darkScreen.GetComponent<ObjectFader>().onSwitch = true;
    }
    /// <summary>
    /// Same pattern as darkOut and darkIn, applied to the white screen.
    /// </summary>
    public void whiteOut(float alpha = 1f)
    {
        this.whiteScreen.GetComponent<ObjectFader>().onAlpha = alpha;
        this.whiteScreen.GetComponent<ObjectFader>().offSwitch = true;
    }
    public void whiteIn(float alpha = 1f)
    {
        this.whiteScreen.GetComponent<ObjectFader>().onAlpha = alpha;
        this.whiteScreen.GetComponent<ObjectFader>().onSwitch = true;
    }
    public void HirakuButtonKesu()
    {
        hirakuButton.SetActive(false);
    }

    public void HirakuButtonDasu()
    {
        hirakuButton.SetActive(true);
    }
    //開くボタンを押した時の動き
    public void PushHirakuButton()
    {
        // While parsecMode is set, the phone view owns the screen, and pushPscBtn brings the open
        // button back when the phone closes.
        if (FlagManager.Instance.parsecMode)
        {
            return;
        }

        //戦闘中に左下オールクリアする動きへの対応
        if (BattleManager.Instance.battleMode > BattleManager.BattleMode.Noraml)
        {
            // Any battle mode ordered after Noraml counts as in battle. The command panel hidden
            // here is shown again by PushTojiruButton case 0 or by closeBattleSubWindow.
            BattleManager.Instance.battleWindow.GetComponent<BattleWindow>().panelButtleBtn.SetActive(false);
        }

        CheckIconOff();
        actionButton.SetActive(false);
        // Outside battle the lock-on target is dropped; during battle it is left as it is.
        if (BattleManager.Instance.battleMode == BattleManager.BattleMode.Noraml)
        {
            FlagManager.Instance.lockonEvent = null;
        }
        parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(false);
        configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(false);
        hirakuButton.SetActive(false);
        //ステータスを開いた時点でメニューボタンの有無を更新
        soubiButton.SetActive(CacheData.Entity.gameFlag[374]);
        mahouButton.SetActive(CacheData.Entity.gameFlag[2]);
        //メニューを開いているときだけ透明パネル外してタッチ不能に
        statPanel.GetComponent<Image>().raycastTarget = false;

        // Badge i follows gameFlag[201 + i]; for example, monsyous[3] follows gameFlag[204].
        for(int i = 0; i < 8; i++)
        {
            monsyous[i].SetActive(CacheData.Entity.gameFlag[(201 + i)]);
        }

        bouyaStatArea.SetActive(true);
        wakatoStatArea.SetActive(CacheData.Entity.gameFlag[1]);
        yuukoStatArea.SetActive(CacheData.Entity.gameFlag[2]);
        if (CacheData.Entity.gameVars[10] > 0)
        {
            npcStatArea.SetActive(true);
            npcIcon.GetComponent<Animator>().SetInteger("npc_no", CacheData.Entity.gameVars[10]);
        }

        // Recomputed on every open, so the status text and BattleManager's attack and defence
        // bonuses reflect the current equipment.
        soubiTokaStatusUpdate();

        //プレイキャラの行動禁止＆ステータス窓を広げる
        FlagManager.Instance.statWindowNow = true;
        FlagManager.Instance.idouDekiru = false;
        statPanel.GetComponent<PanelSlider>().SlideInOut(3);
        //手持ちアイテムの数表示を下げる
        FlagManager.Instance.ObjectMover("TekiObjPanel", 750f, 150f, 0f);

        // Half-dark backdrop. menuWindowModosu clears it only outside battle, and pushPscBtn uses
        // the same 0.5 value.
        darkScreen.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);

        AudioManager.Instance.PlaySE("se1", 0.8f);
    }

    //メニューを開いた時点での窓を閉じる方のボタン
    private void menuWindowModosu()
    {
        // Undoes PushHirakuButton: hides the close button, re-enables movement and touches on the
        // status panel, and slides the panel back to state 2. After 0.2 seconds it deactivates all
        // four status areas, including ones that were never shown.
        tojiruButton.SetActive(false);
        //会話しないマップなのでキャラクター行動可フラグをON
        FlagManager.Instance.statWindowNow = false;
        FlagManager.Instance.idouDekiru = true;
        //透明パネルを元に戻す
        statPanel.GetComponent<Image>().raycastTarget = true;
        //ステータス窓を元に戻す
        statPanel.GetComponent<PanelSlider>().SlideInOut(2);

        //戦闘後の会話終わりだと黒パネル残しとくため条件設ける
        if (BattleManager.Instance.battleMode == BattleManager.BattleMode.Noraml)
        {
            darkScreen.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }

        AudioManager.Instance.PlaySE("se2", 0.8f);

        //パーセクボタンを表示
        parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(CacheData.Entity.daiji[1]);
        configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(true);

        //メニューを最小化＆メニューのアイコン非表示（時間差）
        StartCoroutine(this.DelayMethod(0.2f, SetActiver, bouyaStatArea, false));
        StartCoroutine(this.DelayMethod(0.2f, SetActiver, wakatoStatArea, false));
        StartCoroutine(this.DelayMethod(0.2f, SetActiver, yuukoStatArea, false));
        StartCoroutine(this.DelayMethod(0.2f, SetActiver, npcStatArea, false));
    }

    //戻るボタンを押した時。しかし戦闘の時は戦闘用に振り分け。
    public void PushTojiruButton()
    {
        // Outside battle, a pending item error is dismissed first. Otherwise menuMode 0 closes the
        // whole menu, and any other value closes only the open sub-window. In battle it dispatches
        // on battleMenuOpened: 0 is the menu itself, 1–3 the item, magic and equipment windows.
        if (BattleManager.Instance.battleMode == BattleManager.BattleMode.Noraml)
        {
            //エラーが起きた時のシリフ
            if (FlagManager.Instance.itemErrorMode)
            {
                PushSerifWindow();
                return;
            }
            else if (FlagManager.Instance.menuMode == 0)
            {
                menuWindowModosu();
                HirakuButtonDasu();
            }
            else
            {
                menuModeZero(FlagManager.Instance.menuMode);
            }
        }
        else
        {
            //エラーが起きた時
            if (FlagManager.Instance.itemErrorMode)
            {
                FlagManager.Instance.itemErrorKaijo();
            }
            else
            {
                //閉じる動作を振り分けて実行
                switch (BattleManager.Instance.battleMenuOpened)
                {
                    //メニューは戦闘UIみたいになってるのでちょっと別扱い
                    case 0:
                        menuWindowModosu();
                        BattleManager.Instance.mapManager.GetComponent<MapManager>().HirakuButtonDasu();
                        BattleManager.Instance.battleWindow.GetComponent<BattleWindow>().panelButtleBtn.SetActive(true);
                        // Returns TekiObjPanel to x 0 after PushHirakuButton moved it to 750.
                        FlagManager.Instance.ObjectMover("TekiObjPanel", 0f, 150f, 0f);
                        break;
                    case 1:
                        closeBattleSubWindow("ItemWindow", 1);
                        break;
                    case 2:
                        closeBattleSubWindow("MagicWindow", 2);
                        break;
                    case 3:
                        closeBattleSubWindow("SoubiWindow", 3);
                        break;
                }
            }
        }
    }

    //戦闘の時用の戻るボタン
    public void closeBattleSubWindow(string objName, int menuNo)
    {
        //なにやら使ってた場合の画面フラッシュ
        if(BattleManager.Instance.battlePokoruTukatta)
        {
            // A used battle action flashes the screen, and an item also plays se4. If neither was
            // used, only the close sound se2 plays.
            magicFlash();
        }
        else if (BattleManager.Instance.battleItemTukatta)
        {
            AudioManager.Instance.PlaySE("se4", 1f);
            magicFlash();
        }
        else
        {
            AudioManager.Instance.PlaySE("se2", 1f);
        }

        //戻るボタンを画面外へPosition操作
        Vector3 defPos = BattleManager.Instance.mapManager.GetComponent<MapManager>().tojiruButton.GetComponent<RectTransform>().localPosition;
        // Shifts the close button's local y by 850 from its current position rather than setting a
        // fixed value.
        defPos.y += 850f;
        BattleManager.Instance.mapManager.GetComponent<MapManager>().tojiruButton.GetComponent<RectTransform>().localPosition = defPos;

        //手持ちアイテムの数の表示を上げる
        FlagManager.Instance.ObjectMover("TekiObjPanel", 0f, 150f, 0f);

        //ウインドウを画面外へアクティブ化せずスライド
        FlagManager.Instance.ObjectMover(objName, 0f, -410f, 0.1f);
        //戻るボタンを非表示に
        tojiruButton.SetActive(false);
        //もうウインドウを開けてない判定へ
        BattleManager.Instance.battleMenuOpened = 0;

        switch (menuNo)
        {
            case 1:
                itemWindow.SetActive(false);
                break;
            case 2:
                magicWindow.SetActive(false);
                break;
            case 3:
                soubiWindow.SetActive(false);
                break;
        }

        //戦闘UIの表示を戻す
        if (!BattleManager.Instance.battleItemTukatta && !BattleManager.Instance.battlePokoruTukatta)
        {
            // After an item or magic use, the command panel and open button are not shown again
            // here.
            BattleManager.Instance.battleWindow.GetComponent<BattleWindow>().panelButtleBtn.SetActive(true);
            BattleManager.Instance.mapManager.GetComponent<MapManager>().HirakuButtonDasu();
        }
    }

    //調べるボタンを押した時の動き
    public void PushActionButton()
    {
        // Acts only outside battle and outside phone mode. It needs FlagManager.lockonEvent to
        // point at an object with an Events component, because noWindowFlag is read from it; the
        // event starts 0.3 seconds later with the map-event flag false.
        if (BattleManager.Instance.battleMode == BattleManager.BattleMode.Noraml && !FlagManager.Instance.parsecMode) {

            AudioManager.Instance.PlaySE("se1", 0.8f);
            hirakuButton.SetActive(false);
            actionButton.SetActive(false);
            parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(false);
            configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(false);

            if (!FlagManager.Instance.lockonEvent.GetComponent<Events>().noWindowFlag)
            {
                statPanel.GetComponent<PanelSlider>().SlideInOut(1);
                FlagManager.Instance.ObjectMover("PanelEventText", 0f, 0f, 0.3f);
            }
            FlagManager.Instance.idouDekiru = false;
            StartCoroutine(this.DelayMethod(0.3f, eventStart, false));
        }
    }
    //ロックオンイベント開始時
    private void eventStart(bool mEFlag = false)
    {
        // Starts event 0 through EventInit. mEFlag is true when called from autoEventExec and
        // false from PushActionButton.
        FlagManager.Instance.EventInit(0,mEFlag);
    }
    //ＹＥＳ／ＮＯボタンの表示切り替え
    public void YesNoSetActive(bool onoff)
    {
        panelYesNo.SetActive(onoff);
    }
    //ＹＥＳボタンを押した時
    public void PushYesButton()
    {
        // Clears the text window and jumps to the event number held in jumpEventYes; PushNoButton
        // does the same with jumpEventNo.
        AudioManager.Instance.PlaySE("se1", 0.8f);
        panelYesNo.SetActive(false);
        FlagManager.Instance.eventTextWindow.GetComponent<Text>().text = string.Empty;
        FlagManager.Instance.EventInit(FlagManager.Instance.jumpEventYes, false);
    }
    //ＮＯボタンを押した時
    public void PushNoButton()
    {
        AudioManager.Instance.PlaySE("se1", 0.8f);
        panelYesNo.SetActive(false);
        FlagManager.Instance.eventTextWindow.GetComponent<Text>().text = string.Empty;
        FlagManager.Instance.EventInit(FlagManager.Instance.jumpEventNo, false);
    }

    //シリフウィンドウ
    public void PushSerifWindow()
    {
        // toppatsuMode and itemErrorMode are cleared on every tap, but the text moves on only
        // while eventWaitTap is set. Then the end flag finishes the event, the next-page flag
        // blanks the text before resuming, and in any other case the tap wait is simply released.
        if (FlagManager.Instance.toppatsuMode) FlagManager.Instance.toppatsuMode = false;

        if (FlagManager.Instance.itemErrorMode) FlagManager.Instance.itemErrorKaijo();

        if (FlagManager.Instance.eventWaitTap)
        {
            AudioManager.Instance.PlaySE("se1", 0.8f);

            if (FlagManager.Instance.eventEndFlag)
            {
                eventEndSyori();
            }
            else if (FlagManager.Instance.eventNextPageFlag)
            {
                eventTextWindow.GetComponent<Text>().text = string.Empty;
                FlagManager.Instance.eventNextPageFlag = false;
                FlagManager.Instance.startTapWait(false);
            }
            else
            {
                FlagManager.Instance.startTapWait(false);
            }
        }
    }

    //シリフポップが終わった際の処理（ソロ）
    public void eventEndSyori()
    {
        // Closes a finished event: slides the name plate and text panel away, clears the event
        // flags and frees the lock-on.
        FlagManager.Instance.startTapWait(false);
        FlagManager.Instance.ObjectMover("ImageNamePanel", -160f, 340f, 0.1f);
        FlagManager.Instance.ObjectMover("PanelEventText", 750f, 0f, 0.2f);
        FlagManager.Instance.eventMode = false;
        FlagManager.Instance.eventWaitTap = false;
        FlagManager.Instance.eventEndFlag = false;
        // Buttons are set twice on purpose of order: phone shown and config hidden first, then
        // outside phone mode both are set again from daiji[1] and to visible. In phone mode the
        // phone's own close routine runs instead and movement stays blocked.
        parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(true);
        configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(false);
        if (!FlagManager.Instance.parsecMode) hirakuButton.SetActive(true);
        CheckIconOff();
        lockOnUnRock();
        eventTextWindow.GetComponent<Text>().text = string.Empty;

        if (!FlagManager.Instance.parsecMode)
        {
            FlagManager.Instance.idouDekiru = true;
            statPanel.GetComponent<PanelSlider>().SlideInOut(2);            
            parsecButton.GetComponent<ParsecOpenBtn>().ParsecButtonDisplay(CacheData.Entity.daiji[1]);
            configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(true);
        }
        else
        {
            parsecManager.GetComponent<ParsecPhone>().pushParsecIconClose(FlagManager.Instance.parsecNow);
        }
    }

    //チェックボタンの絵を初期位置に戻す関数
    public void CheckIconOff()
    {
        // Stops the check icon's display animation and parks the icon at world position (0, 0,
        // 10).
        checkIcon.GetComponent<Animator>().SetBool("display", false);
        checkIcon.transform.position = new Vector3(0, 0, 10f);
    }

    //戦闘時のメッセージ窓タッチ
    public void battleMesWindowTouch()
    {
        // Same battle release as OnPress performs on finger-up, used for taps on the battle
        // message window itself.
        if (BattleManager.Instance.battleMode > BattleManager.BattleMode.Noraml && BattleManager.Instance.battleKeyWait)
        {
            AudioManager.Instance.PlaySE("se1", 0.8f);
            BattleManager.Instance.BattleKeyWait(false);
        }
    }

    /// <summary>
    /// A true isPressed advances text only while a flash effect (toppatsuMode) runs during an
    /// event. A false value advances text or clears an item error when no flash is running. When no
    /// flash is running it returns at that point; otherwise it goes on to release a waiting battle
    /// key.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        //指が離したとき
        if (isPressed)
        {
            //フラッシュ演出中に指を離したら次行くように
            if (FlagManager.Instance.eventMode && FlagManager.Instance.toppatsuMode)
            {
                PushSerifWindow();
            }
        }
        else
        {
            if (FlagManager.Instance.eventMode || FlagManager.Instance.itemErrorMode)
            {
                //フラッシュ演出中は指を放せない。
                if (!FlagManager.Instance.toppatsuMode)
                {
                    PushSerifWindow();
                    return;
                }
            }
            //戦闘で指を離した時の処理
            if (BattleManager.Instance.battleMode > BattleManager.BattleMode.Noraml && BattleManager.Instance.battleKeyWait)
            {
                AudioManager.Instance.PlaySE("se1", 0.8f);
                BattleManager.Instance.BattleKeyWait(false);
            }
        }
    }

    /*▼メニューボタン押した時の動き▼*/
    //選ばれたメニュー時の動き
    public void pushMenuButton(int num)
    {
        // num picks the sub-window: 1 SaveWindow, 2 ItemWindow, 3 MagicWindow, 4 SoubiWindow, 5
        // DaijiWindow, 6 NikkiWindow. menuModeZero undoes each move with the opposite offset.
        Debug.Log("Menu:" + num);

        //メニューの動きは一つだけに抑えるため、前のメニューが0のときだけ実行できるようにする。
        if (FlagManager.Instance.menuMode == 0)
        {
            //ステータス窓を元に戻す
            statBouyaIconOff();
            FlagManager.Instance.ObjectMover2("PanelMenuButtons", 300f, 0f, 0.2f);

            // Modes 4 and 6 raise the close button by 115 instead of 165. menuModeZero lowers it
            // by the same amount for the same modes, so the two tables must stay paired.
            if(num == 4 || num == 6)
            {
                FlagManager.Instance.ObjectMover2("ButtonTojiru", 0f, 115f, 0.2f);
            }
            else
            {
                FlagManager.Instance.ObjectMover2("ButtonTojiru", 0f, 165f, 0.2f);
            }
            
            // Stored before the switch; PushTojiruButton later passes this value to menuModeZero.
            FlagManager.Instance.menuMode = num;
            AudioManager.Instance.PlaySE("se1", 0.8f);

            //引数の値によってメニューオブジェクトを出現させる
            switch (num)
            {
                case 1:
                    saveWindow.SetActive(true);
                    // A save cursor of 0 means no slot has been chosen yet, so it becomes slot 1.
                    // Slots count from 1 while saveDispUpdate counts from 0, so slot 3 marks
                    // saveDispUpdate[2].
                    if (FlagManager.Instance.nowSelect[1] == 0)
                    {
                        FlagManager.Instance.nowSelect[1] = 1;
                    }                    
                    FlagManager.Instance.saveDispUpdate[FlagManager.Instance.nowSelect[1] - 1] = true;
                    saveBtn.GetComponent<SaveUse>().saveDisplayUpdate(FlagManager.Instance.nowSelect[1]);
                    FlagManager.Instance.ObjectMover2("ButtonMenuHozon", -300f, 0f, 0.2f);
                    FlagManager.Instance.ObjectMover2("SaveWindow", 750f, 0f, 0.2f);
                    hozonButton.GetComponent<Button>().interactable = false;
                    break;
                case 2:
                    itemWindow.SetActive(true);
                    FlagManager.Instance.itemAllDispUpdate();
                    FlagManager.Instance.ObjectMover2("ButtonMenuDougu", -300f, 160f, 0.2f);
                    FlagManager.Instance.ObjectMover2("ItemWindow", 750f, 0f, 0.2f);
                    douguButton.GetComponent<Button>().interactable = false;
                    break;
                case 3:
                    magicWindow.SetActive(true);
                    FlagManager.Instance.magicAllDispUpdate();
                    FlagManager.Instance.ObjectMover2("ButtonMenuMahou", -300f, 280f, 0.2f);
                    FlagManager.Instance.ObjectMover2("MagicWindow", 750f, 0f, 0.2f);
                    mahouButton.GetComponent<Button>().interactable = false;
                    break;
                case 4:
                    soubiWindow.SetActive(true);
                    FlagManager.Instance.soubiAllDispUpdate();
                    SoubiSiteruHitoUpdate();
                    // Companion equip buttons follow the same join flags as the party displays.
                    soubiSuruBtn[1].SetActive(CacheData.Entity.gameFlag[1]);
                    soubiSuruBtn[2].SetActive(CacheData.Entity.gameFlag[2]);
                    FlagManager.Instance.ObjectMover2("ButtonMenuSoubi", -300f, 400f, 0.2f);
                    FlagManager.Instance.ObjectMover2("SoubiWindow", 750f, 0f, 0.2f);
                    soubiButton.GetComponent<Button>().interactable = false;
                    break;
                case 5:
                    daijiWindow.SetActive(true);
                    FlagManager.Instance.daijiAllDispUpdate();
                    FlagManager.Instance.ObjectMover2("ButtonMenuDaiji", -300f, 520f, 0.2f);
                    FlagManager.Instance.ObjectMover2("DaijiWindow", 750f, 0f, 0.2f);
                    daijiButton.GetComponent<Button>().interactable = false;
                    break;
                case 6:
                    nikkiWindow.SetActive(true);
                    // Opens the diary at the page number held in the story progress value
                    // shinkoudo.
                    nikkiDispUpdate(CacheData.Entity.shinkoudo);
                    FlagManager.Instance.ObjectMover2("ButtonMenuNikki", -300f, 640f, 0.2f);
                    FlagManager.Instance.ObjectMover2("NikkiWindow", 750f, 0f, 0.2f);
                    nikkiButton.GetComponent<Button>().interactable = false;
                    break;
            }
        }
    }

    public void nikkiDispUpdate(int page = 1)
    {
        // page is both the shown page number and the index into CacheData.Entity.nikki, whose
        // entry names a Resources text asset. For example, page 2 with nikki[2] = 5 loads
        // "nikki/nikki5".
        FlagManager.Instance.nikkiNowPage = page;

        nikkiTitle.GetComponent<Text>().text = (page) + "ページめ";

        TextAsset txt = (TextAsset)Resources.Load("nikki/nikki" + CacheData.Entity.nikki[page], typeof(TextAsset));
        string naiyou = txt.text;

        // Square brackets in the text act as highlight markup: each "[" opens a colour tag and
        // each "]" closes it.
        naiyou = naiyou.Replace("[", "<color=#ff7777ff>");
        naiyou = naiyou.Replace("]", "</color>");

        nikkiNaiyo.GetComponent<Text>().text = naiyou;

        // The arrows appear only when the neighbouring nikki entries are non-zero, so a 0 entry
        // marks the edge of the written pages.
        if (CacheData.Entity.nikki[(page - 1)] == 0)
        {
            nikkiPrev.SetActive(false);
        }
        else
        {
            nikkiPrev.SetActive(true);
        }

        if(CacheData.Entity.nikki[(page+1)] == 0)
        {
            nikkiNext.SetActive(false);
        }
        else
        {
            nikkiNext.SetActive(true);
        }
    }

    public void SoubiSiteruHitoUpdate()
    {
        //ボウヤ、カヨ、供それぞれの装備の状態から、装備のアイコンを表示するかどうかを判断
        for (int i = 0; i < 3; i++)
        {
            // Member i counts as present through gameFlag[i]. Their marker sits 25 units right of
            // and 25 below the button of the item they wear; a button at (100, 200) puts the
            // marker at (125, 175).
            if(CacheData.Entity.soubi[i] != 20 && CacheData.Entity.gameFlag[i])
            {
                soubiShiteruIcons[i].SetActive(true);
                Vector3 temp = soubiButtons[CacheData.Entity.soubi[i]].transform.localPosition;
                temp.x += 25f;
                temp.y -= 25f;
                soubiShiteruIcons[i].transform.localPosition = temp;
            }
            else
            {
                soubiShiteruIcons[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Two-argument wrapper so SetActive can be handed to DelayMethod as a delayed callback.
    /// </summary>
    private void SetActiver(GameObject obj, bool onoff)
    {
        obj.SetActive(onoff);
    }

    //メニューが開かれた状態での、メニュー種類から各でメニューを閉じる
    public void menuModeZero(int mode)
    {
        // Counterpart of pushMenuButton: every ObjectMover2 offset here negates the one used when
        // opening. The chosen window is deactivated 0.3 seconds later, after its 0.2-second slide.
        FlagManager.Instance.ObjectMover2("PanelMenuButtons", -300f, 0f, 0.2f);

        if (mode == 4 || mode == 6)
        {
            FlagManager.Instance.ObjectMover2("ButtonTojiru", 0f, -115f, 0.2f);
        }
        else
        {
            FlagManager.Instance.ObjectMover2("ButtonTojiru", 0f, -165f, 0.2f);
        }
        
        FlagManager.Instance.menuMode = 0;
        AudioManager.Instance.PlaySE("se2", 0.8f);

        //ステータス窓を高く
        Invoke("statBouyaIconOn", 0.2f);

        //メニュー種類から各でメニューを閉じる（時間差）
        switch (mode)
        {
            case 1:
                FlagManager.Instance.ObjectMover2("ButtonMenuHozon", 300f, 0f, 0.2f);
                FlagManager.Instance.ObjectMover2("SaveWindow", -750f, 0f, 0.2f);
                hozonButton.GetComponent<Button>().interactable = true;
                StartCoroutine(this.DelayMethod(0.3f, SetActiver, saveWindow, false));
                break;
            case 2:
                FlagManager.Instance.ObjectMover2("ButtonMenuDougu", 300f, -160f, 0.2f);
                FlagManager.Instance.ObjectMover2("ItemWindow", -750f, 0f, 0.2f);
                douguButton.GetComponent<Button>().interactable = true;
                StartCoroutine(this.DelayMethod(0.3f, SetActiver, itemWindow, false));
                break;
            case 3:
                FlagManager.Instance.ObjectMover2("ButtonMenuMahou", 300f, -280f, 0.2f);
                FlagManager.Instance.ObjectMover2("MagicWindow", -750f, 0f, 0.2f);
                mahouButton.GetComponent<Button>().interactable = true;
                StartCoroutine(this.DelayMethod(0.3f, SetActiver, magicWindow, false));
                break;
            case 4:
                FlagManager.Instance.ObjectMover2("ButtonMenuSoubi", 300f, -400f, 0.2f);
                FlagManager.Instance.ObjectMover2("SoubiWindow", -750f, 0f, 0.2f);
                soubiButton.GetComponent<Button>().interactable = true;
                StartCoroutine(this.DelayMethod(0.3f, SetActiver, soubiWindow, false));
                break;
            case 5:
                FlagManager.Instance.ObjectMover2("ButtonMenuDaiji", 300f, -520f, 0.2f);
                FlagManager.Instance.ObjectMover2("DaijiWindow", -750f, 0f, 0.2f);
                daijiButton.GetComponent<Button>().interactable = true;
                StartCoroutine(this.DelayMethod(0.3f, SetActiver, daijiWindow, false));
                break;
            case 6:
                FlagManager.Instance.ObjectMover2("ButtonMenuNikki", 300f, -640f, 0.2f);
                FlagManager.Instance.ObjectMover2("NikkiWindow", -750f, 0f, 0.2f);
                nikkiButton.GetComponent<Button>().interactable = true;
                StartCoroutine(this.DelayMethod(0.3f, SetActiver, nikkiWindow, false));
                break;
        }
    }
    //ステータス窓を最小限にする
    private void statBouyaIconOff()
    {
        // Slides each visible status area 570 units left. statBouyaIconOn slides them back by 570
        // using the same flags, so the same areas return.
        FlagManager.Instance.ObjectMover2("BouyaStatArea", -570f, 0f, 0.1f);
        if (CacheData.Entity.gameFlag[1])
        {
            FlagManager.Instance.ObjectMover2("WakatoStatArea", -570f, 0f, 0.1f);
        }
        if (CacheData.Entity.gameFlag[2])
        {
            FlagManager.Instance.ObjectMover2("YuukoStatArea", -570f, 0f, 0.1f);
        }
        if (CacheData.Entity.gameVars[10] > 0)
        {
            FlagManager.Instance.ObjectMover2("NpcStatArea", -570f, 0f, 0.1f);
        }
    }
    //ステータス窓を戻す（時間差）
    private void statBouyaIconOn()
    {
        FlagManager.Instance.ObjectMover2("BouyaStatArea", 570f, 0f, 0.1f);
        if (CacheData.Entity.gameFlag[1])
        {
            FlagManager.Instance.ObjectMover2("WakatoStatArea", 570f, 0f, 0.1f);
        }
        if (CacheData.Entity.gameFlag[2])
        {
            FlagManager.Instance.ObjectMover2("YuukoStatArea", 570f, 0f, 0.1f);
        }
        if (CacheData.Entity.gameVars[10] > 0)
        {
            FlagManager.Instance.ObjectMover2("NpcStatArea", 570f, 0f, 0.1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Redraws money, HP and MP only on frames where statDispUpdate was raised; StatUpDate
        // lowers it again.
        if (FlagManager.Instance.statDispUpdate)
        {
            StatUpDate();
        }
    }

    //経験値とLvのみ
    public void ExpLevelUpDate()
    {
        // The "#,0" format groups digits by thousands; for example, 12345 is shown with a group
        // separator as 12,345.
        Debug.Log("経験値とレベル更新");
        //レベルと経験値を表示
        textLevel.GetComponent<Text>().text =
            "みんなのせいちょう ：" +
            CacheData.Entity.level.ToString("#,0") + "\n" +
            "がんばったスタンプ：" +
            CacheData.Entity.nowExp.ToString("#,0") + " / " + CacheData.Entity.nextExp.ToString("#,0");
    }

    //HP、MP、オコヅカイのみ
    private void StatUpDate()
    {
        Debug.Log("HPとか更新");

        okodukai.GetComponent<Text>().text = "おこづかい    " + CacheData.Entity.stGold.ToString("#,0") + "円";

        //HPとMPを文字とバーに表示
        hpSuuji.GetComponent<Text>().text = CacheData.Entity.nowHp.ToString("#,0") + "/" + CacheData.Entity.maxHp.ToString("#,0");
        mpSuuji.GetComponent<Text>().text = CacheData.Entity.nowMp.ToString("#,0") + "/" + CacheData.Entity.maxMp.ToString("#,0");
        // Bar values are current over max; 45 of 60 HP gives 0.75. The float cast avoids integer
        // division, which would give 0 for anything below full.
        float hpHosei = ((float)CacheData.Entity.nowHp / CacheData.Entity.maxHp);
        float mpHosei = ((float)CacheData.Entity.nowMp / CacheData.Entity.maxMp);

        hpGraph.GetComponent<Slider>().value = hpHosei;
        mpGraph.GetComponent<Slider>().value = mpHosei;

        

        FlagManager.Instance.statDispUpdate = false;
    }

    //装備などによるステータス値
    public void soubiTokaStatusUpdate()
    {        
        // For each present member, builds the equipment text and rewrites BattleManager's bonuses
        // from soubi. 20 means nothing is worn; 0–9 is a weapon whose SoubiButton cost becomes a
        // fractional attack bonus; 10–19 is armour whose cost becomes a flat defence bonus.
        for(int i = 0; i < 3; i++)
        {
            // Members whose gameFlag is false keep whatever bonus values BattleManager already
            // holds.
            if (CacheData.Entity.gameFlag[i])
            {
                int hoseiti = 0;
                string statusText = "そうび：";


                if (CacheData.Entity.soubi[i] == 20) {
                    statusText += "なし";
                    //装備なしだったら攻撃ボーナス０
                    BattleManager.Instance.bukiHosei[i] = 0f;
                    //装備なしだったら守りボーナス０
                    BattleManager.Instance.bouguHosei[i] = 0;
                } else {
                    hoseiti = soubiButtons[CacheData.Entity.soubi[i]].GetComponent<SoubiButton>().cost;
                    statusText += soubiButtons[CacheData.Entity.soubi[i]].GetComponent<SoubiButton>().itemName;
                }

                statusText += "\nつよさ：";
                statusText += CacheData.Entity.kougeki[i];

                //武器なら戦闘時に影響されるパーツ上書き
                if (CacheData.Entity.soubi[i] > -1 && CacheData.Entity.soubi[i] < 10)
                {
                    statusText += " + ";
                    statusText += hoseiti;
                    statusText += " %";
                    // Example: a weapon with cost 15 shows "+ 15 %" and sets bukiHosei to 0.15,
                    // because the division is by the float 100f.
                    BattleManager.Instance.bukiHosei[i] = hoseiti / 100f;
                    BattleManager.Instance.bouguHosei[i] = 0;
                }

                statusText += "\nまもり：";
                if (CacheData.Entity.soubi[i] > 9 && CacheData.Entity.soubi[i] < 20)
                {
                    statusText += hoseiti;
                    BattleManager.Instance.bukiHosei[i] = 0f;
                    // Example: armour with cost 8 shows 8 for defence, sets bouguHosei to 8 and
                    // clears the attack bonus.
                    BattleManager.Instance.bouguHosei[i] = hoseiti;
                }
                else
                {
                    statusText += "0";
                    //装備なしだったら守りボーナス０
                    BattleManager.Instance.bouguHosei[i] = 0;
                }
                minnaStatus[i].GetComponent<Text>().text = statusText;                
            }
        }
        


    }

    //攻撃魔法を受けた時の画面フラッシュ。白い画面を点滅させて
    public void magicFlash()
    {
        // Each call starts its own coroutine, so overlapping calls interleave their alpha changes
        // on the same image.
        StartCoroutine(magicFlashExec());
    }

    /// <summary>
    /// Three on/off cycles of the white overlay at alpha 0.8, each step lasting 0.1 seconds, about
    /// 0.6 seconds in all, ending transparent.
    /// </summary>
    private IEnumerator magicFlashExec()
    {
        Debug.Log("magicFlash!");

        this.whiteScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.8f);

        yield return new WaitForSeconds(0.1f);

        this.whiteScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForSeconds(0.1f);

        this.whiteScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.8f);

        yield return new WaitForSeconds(0.1f);

        this.whiteScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForSeconds(0.1f);

        this.whiteScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.8f);

        yield return new WaitForSeconds(0.1f);

        this.whiteScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForSeconds(0.1f);
    }

    //スロットフラッシュ（白く）
    public void noiseFlash()
    {
        StartCoroutine(noiseFlashExec());
    }

    /// <summary>
    /// A single 0.1-second pulse of the noise overlay at alpha 0.6, ending transparent.
    /// </summary>
    private IEnumerator noiseFlashExec()
    {
        Debug.Log("noiseFlash!");

        this.noiseScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);

        yield return new WaitForSeconds(0.1f);

        this.noiseScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForSeconds(0.1f);        
    }

    //Parsec＠電話ボタンを押した時の挙動
    public void pushPscBtn()
    {
        // Ignored during events. Otherwise it toggles the phone view: opening calls ObjectMover
        // with x 0, blocks movement, hides the open button, shrinks the status panel and darkens
        // the screen to 0.5. Closing reverses each step, using x -750.
        if (!FlagManager.Instance.eventMode)
        {
            if (FlagManager.Instance.parsecMode)
            {
                FlagManager.Instance.ObjectMover("ParsecPhone", -750f, -20f, 0.2f);
                AudioManager.Instance.PlaySE("se2", 1f);
                FlagManager.Instance.parsecMode = false;
                FlagManager.Instance.idouDekiru = true;

                hirakuButton.SetActive(true);
                statPanel.GetComponent<PanelSlider>().SlideInOut(2);

                darkScreen.GetComponent<Image>().color = new Color(0, 0, 0, 0);

                configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(true);
            }
            else
            {
                configButton.GetComponent<ConfigButton>().ConfigButtonDisplay(false);
                parsecMapPointer.GetComponent<ParsecMapPointer>().checkSwitch = true;
                FlagManager.Instance.ObjectMover("ParsecPhone", 0f, -20f, 0.2f);
                AudioManager.Instance.PlaySE("se1", 0.8f);
                FlagManager.Instance.parsecMode = true;
                FlagManager.Instance.idouDekiru = false;

                hirakuButton.SetActive(false);
                statPanel.GetComponent<PanelSlider>().SlideInOut(1);

                darkScreen.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            }
        }
    }

}
