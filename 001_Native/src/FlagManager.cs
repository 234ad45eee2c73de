using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the game's flags and selections and the services the scenes share: moving UI objects,
/// messages, redraw requests, heals, status icons and the autosave. It lives in the manager scene
/// and survives scene loads; the current scene's objects are looked up again when needed.
/// </summary>
public class FlagManager : SingletonMonoBehaviour<FlagManager>
{
    /// <summary>
    /// Values of menuMode.
    /// </summary>
    public static class menuModeState
    {
        public const int title = 0;
    }

    //イベント（イベントエンジンが動かす）
    public bool eventMode;
    public bool eventWaitTap;
    public bool eventEndFlag;
    public bool eventNextPageFlag;
    public bool eventWaitTimeFlag;
    public bool toppatsuMode;
    public int jumpEventYes;
    public int jumpEventNo;
    public GameObject lockonEvent;

    //メッセージ表示中
    public bool itemErrorMode;

    //メニューと選択
    // 0 none, 1 save, 2 items, 3 magic, 4 equipment, 5 key items, 6 diary.
    public int menuMode;
    // [1] save or load slot, [2] item, [3] spell, [4] equipment, [7] strong-new-game slot + 10.
    public int[] nowSelect = new int[8];
    public int nowMpCost;
    public int nowSoubiCost;
    public int matomegaiGoukei;
    public int nikkiNowPage;
    public int parsecNow;
    public bool statWindowNow;
    public bool parsecMode;

    //表示更新の依頼（ボタンが読んで戻す）
    public bool statDispUpdate;
    public bool[] saveDispUpdate = new bool[20];
    public bool[] itemDispUpdate = new bool[20];
    public bool[] magicDispUpdate = new bool[20];
    public bool[] soubiDispUpdate = new bool[20];
    public bool[] daijiDispUpdate = new bool[20];

    //４人目
    public string NpcName;
    public string NpcStatus;

    //マップと歩き
    public bool gameMode;
    public bool loadSitaFlag;
    public bool restartFlag;
    public bool idouDekiru;
    public bool walkingNow;
    public int tekidenai;
    public int bbgNo;

    //でんち
    public int batteryState;
    public int batteryLevel;

    MapManager _mapManager;
    // Running moves and zooms by object. A new one stops the old, as in iTween, and a relative
    // move counts from the goal of the one still running.
    readonly Dictionary<(Transform t, bool zoom), (Coroutine run, Vector3 goal)> tweens = new Dictionary<(Transform t, bool zoom), (Coroutine run, Vector3 goal)>();

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    // The current scene's MapManager, found again after a scene load.
    MapManager mapManager
    {
        get
        {
            if (_mapManager == null)
            {
                _mapManager = (MapManager)FindObjectOfType(typeof(MapManager));
            }
            return _mapManager;
        }
    }

    // The current map's dialogue text.
    public GameObject eventTextWindow
    {
        get { return mapManager.eventTextWindow; }
    }

    // The event running (none for a text given to ToppatsuEventInit) and whether it is the map's
    // opening event.
    Events eventNow;
    bool mapEventNow;

    /// <summary>
    /// Runs entry eventNo of eventText: of the map's event switch when mapEvent is true, else of
    /// lockonEvent; while an event runs (a choice, the shop), of that event.
    /// </summary>
    // The markup, read one character at a time; the capitals after a marker are the digits of
    // fixed-width numbers:
    //   [ ]        a coloured word, as everywhere in the game
    //   待         wait for a tap, keeping the text
    //   頁         wait for a tap, then a new page
    //   択YYNN     yes/no buttons: yes runs entry YY, no entry NN; the script stops here
    //   店IIPPPPP  the shop's quantity slider: item II at PPPPP a piece; buy runs entry 1, cancel entry 2
    //   旗FFF      sets gameFlag[FFF]
    //   曲BB       plays bgmBB and keeps it in nowBgm
    //   秒SS       waits SS seconds (eventWaitTimeFlag; a new map or a warp ends it)
    //   暗A 明A    the dark screen fades in (darkIn) or out (darkOut); 白A 透A the same for the white
    //              screen; the digit A, where the alpha is not 1, gives it in tenths
    //   砂         the noise screen flashes (noiseFlash)
    //   絵PP       the event picture shows picture PP (EventGraphic.ChangeStateToHold)
    //   終         the end: a tap closes the window (MapManager.eventEndSyori); then a map event sets
    //              its end flag, and an examined event with idousaki warps the hero there
    public void EventInit(int eventNo, bool mapEvent)
    {
        if (!eventMode)
        {
            mapEventNow = mapEvent;
            eventNow = (mapEvent ? mapManager.mapEventSwitch : lockonEvent).GetComponent<Events>();
        }
        // The shop's buy and cancel go on here, closing its slider.
        mapManager.kaimonoSlider.SetActive(false);
        eventMode = true;
        StartCoroutine(EventExec(eventNow.eventText[eventNo], false));
    }

    /// <summary>
    /// Runs a script given as text (the phone's calls and notices); it advances on a press.
    /// </summary>
    public void ToppatsuEventInit(string toppatsuTxt)
    {
        eventNow = null;
        mapEventNow = false;
        ObjectMover("PanelEventText", 0f, 0f, 0.3f);
        eventMode = true;
        StartCoroutine(EventExec(toppatsuTxt, true));
    }

    IEnumerator EventExec(string txt, bool toppatsu)
    {
        Text window = eventTextWindow.GetComponent<Text>();
        for (int i = 0; i < txt.Length; i++)
        {
            char c = txt[i];
            switch (c)
            {
                case '[':
                    window.text += "<color=#ff7777ff>";
                    break;
                case ']':
                    window.text += "</color>";
                    break;
                case '待':
                case '頁':
                case '終':
                    eventNextPageFlag = c == '頁';
                    eventEndFlag = c == '終';
                    // A script given as text goes on at the press, so its release must not also count.
                    toppatsuMode = toppatsu;
                    startTapWait(true);
                    while (eventWaitTap)
                    {
                        yield return null;
                    }
                    if (c == '終')
                    {
                        eventEnd();
                        yield break;
                    }
                    break;
                case '択':
                    jumpEventYes = int.Parse(txt.Substring(i + 1, 2));
                    jumpEventNo = int.Parse(txt.Substring(i + 3, 2));
                    mapManager.YesNoSetActive(true);
                    yield break;
                case '店':
                    SliderScript slider = mapManager.kaimonoSlider.GetComponent<SliderScript>();
                    slider.itemNo = int.Parse(txt.Substring(i + 1, 2));
                    slider.kakaku = int.Parse(txt.Substring(i + 3, 5));
                    ObjectMover("PanelEventText", 750f, 0f, 0.2f);
                    slider.gameObject.SetActive(true);
                    // The slider's Start runs before the next frame.
                    yield return null;
                    slider.tankaHyouji();
                    yield break;
                case '旗':
                    CacheData.Entity.gameFlag[int.Parse(txt.Substring(i + 1, 3))] = true;
                    i += 3;
                    break;
                case '曲':
                    CacheData.Entity.nowBgm = int.Parse(txt.Substring(i + 1, 2));
                    AudioManager.Instance.PlayBGM("bgm" + CacheData.Entity.nowBgm, 0.9f);
                    i += 2;
                    break;
                case '秒':
                    eventWaitTimeFlag = true;
                    for (float s = int.Parse(txt.Substring(i + 1, 2)); s > 0f && eventWaitTimeFlag; s -= Time.deltaTime)
                    {
                        yield return null;
                    }
                    eventWaitTimeFlag = false;
                    i += 2;
                    break;
                case '暗':
                    mapManager.darkIn(Alpha(txt, ref i));
                    break;
                case '明':
                    mapManager.darkOut(Alpha(txt, ref i));
                    break;
                case '白':
                    mapManager.whiteIn(Alpha(txt, ref i));
                    break;
                case '透':
                    mapManager.whiteOut(Alpha(txt, ref i));
                    break;
                case '砂':
                    mapManager.noiseFlash();
                    break;
                case '絵':
                    mapManager.eventGraphic.GetComponent<EventGraphic>().ChangeStateToHold(int.Parse(txt.Substring(i + 1, 2)));
                    i += 2;
                    break;
                default:
                    window.text += c;
                    break;
            }
        }
    }

    // The alpha after a screen's marker: one digit in tenths, or 1 when no digit follows.
    static float Alpha(string txt, ref int i)
    {
        if (i + 1 < txt.Length && char.IsDigit(txt[i + 1]))
        {
            i++;
            return (txt[i] - '0') / 10f;
        }
        return 1f;
    }

    // After the last tap: a map event is not run again; an examined event may warp the hero.
    void eventEnd()
    {
        if (mapEventNow)
        {
            CacheData.Entity.gameFlag[mapManager.mapEventEndFlag] = true;
        }
        else if (eventNow && eventNow.idousaki)
        {
            CacheData.Entity.wpX = eventNow.idousaki.transform.position.x + eventNow.idousakiHoseiX;
            CacheData.Entity.wpY = eventNow.idousaki.transform.position.y + eventNow.idousakiHoseiY;
            mapManager.player.GetComponent<MovingCube>().warpPosition();
        }
    }

    /// <summary>
    /// true: wait for a tap on the text; false: stop waiting.
    /// </summary>
    public void startTapWait(bool on)
    {
        eventWaitTap = on;
    }

    //エラー解除：メッセージを閉じる
    public void itemErrorKaijo()
    {
        itemErrorMode = false;
        startTapWait(false);
        GameObject.Find("PanelEventText/ImageSerifWindow/TextEventSerif").GetComponent<Text>().text = string.Empty;
        ObjectMover("PanelEventText", 750f, 0f, 0.2f);
    }

    /// <summary>
    /// Moves the named object's local position to (x, y) over time seconds; 0 is instant.
    /// </summary>
    public void ObjectMover(string objName, float x, float y, float time)
    {
        Transform t = GameObject.Find(objName).transform;
        Tween(t, false, new Vector3(x, y, t.localPosition.z), time);
    }

    /// <summary>
    /// Moves the named object by (x, y) in local units over time seconds.
    /// </summary>
    public void ObjectMover2(string objName, float x, float y, float time)
    {
        Transform t = GameObject.Find(objName).transform;
        (Coroutine run, Vector3 goal) running;
        Vector3 from = tweens.TryGetValue((t, false), out running) ? running.goal : t.localPosition;
        Tween(t, false, from + new Vector3(x, y, 0f), time);
    }

    /// <summary>
    /// Moves the named object to (x, y) in world space over time seconds.
    /// </summary>
    public void ObjectMover3(string objName, float x, float y, float time)
    {
        Transform t = GameObject.Find(objName).transform;
        Vector3 goal = new Vector3(x, y, t.position.z);
        Tween(t, false, t.parent ? t.parent.InverseTransformPoint(goal) : goal, time);
    }

    /// <summary>
    /// Scales obj to (x, y) over time seconds.
    /// </summary>
    public void ObjectZoomer(GameObject obj, float x, float y, float time)
    {
        Transform t = obj.transform;
        Tween(t, true, new Vector3(x, y, t.localScale.z), time);
    }

    void Tween(Transform t, bool zoom, Vector3 goal, float time)
    {
        (Coroutine run, Vector3 goal) old;
        if (tweens.Remove((t, zoom), out old))
        {
            StopCoroutine(old.run);
        }
        if (time > 0f)
        {
            tweens[(t, zoom)] = (StartCoroutine(TweenExec((t, zoom), zoom ? t.localScale : t.localPosition, goal, time)), goal);
        }
        else
        {
            Place((t, zoom), goal);
        }
    }

    IEnumerator TweenExec((Transform t, bool zoom) key, Vector3 from, Vector3 goal, float time)
    {
        for (float s = 0f; s < time; )
        {
            yield return null;
            // A destroyed object ends the move.
            if (!key.t)
            {
                break;
            }
            s += Time.deltaTime;
            Place(key, from + (goal - from) * Mathf.Clamp01(s / time));
        }
        tweens.Remove(key);
    }

    static void Place((Transform t, bool zoom) key, Vector3 v)
    {
        if (key.zoom)
        {
            key.t.localScale = v;
        }
        else
        {
            key.t.localPosition = v;
        }
    }

    public void itemAllDispUpdate()
    {
        AllTrue(itemDispUpdate);
    }

    public void magicAllDispUpdate()
    {
        AllTrue(magicDispUpdate);
    }

    public void soubiAllDispUpdate()
    {
        AllTrue(soubiDispUpdate);
    }

    public void daijiAllDispUpdate()
    {
        AllTrue(daijiDispUpdate);
    }

    static void AllTrue(bool[] flags)
    {
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i] = true;
        }
    }

    /// <summary>
    /// Heals HP by amount up to the maximum. no is the item or spell used, redrawn with the status.
    /// </summary>
    public void kaifukuShori(int no, int amount)
    {
        CacheData.Entity.nowHp = Mathf.Min(CacheData.Entity.maxHp, CacheData.Entity.nowHp + amount);
        kaifukuDisp(no);
    }

    /// <summary>
    /// Heals MP by amount up to the maximum.
    /// </summary>
    public void kaifukuShoriMp(int no, int amount)
    {
        CacheData.Entity.nowMp = Mathf.Min(CacheData.Entity.maxMp, CacheData.Entity.nowMp + amount);
        kaifukuDisp(no);
    }

    // The healing callers leave the redraws to this: the status, and the open item or spell list.
    void kaifukuDisp(int no)
    {
        statDispUpdate = true;
        if (menuMode == 2)
        {
            itemDispUpdate[no] = true;
        }
        else if (menuMode == 3)
        {
            magicAllDispUpdate();
        }
    }

    //トイレ、かぜ、どくのアイコン
    public void toiletIconControl(int member, bool on)
    {
        iconControl(mapManager.toileDisp, mapManager.toileStatDisp, member, on);
    }

    public void kazeIconControl(int member, bool on)
    {
        iconControl(mapManager.kazeDisp, mapManager.kazeStatDisp, member, on);
    }

    public void dokuIconControl(int member, bool on)
    {
        mapManager.dokuStatDisp[member].SetActive(on);
    }

    // As MapManager.Start shows them: map 24 has one blinking icon for all, other maps one each.
    void iconControl(GameObject[] disp, GameObject[] statDisp, int member, bool on)
    {
        GameObject icon = disp[CacheData.Entity.nowMapNo == 24 ? 0 : member];
        icon.SetActive(on);
        icon.GetComponent<Blinker>().enabled = on;
        statDisp[member].SetActive(on);
    }

    /// <summary>
    /// A short white flash of the screen, 0.1 s.
    /// </summary>
    public void whiteFlash()
    {
        StartCoroutine(whiteFlashExec(mapManager.whiteScreen.GetComponent<Image>()));
    }

    IEnumerator whiteFlashExec(Image white)
    {
        white.color = new Color(1f, 1f, 1f, 0.8f);
        yield return new WaitForSeconds(0.1f);
        if (white)
        {
            white.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    /// <summary>
    /// Sets the texts of the fourth member (gameVars[10]). No data names these members, so the
    /// texts are plain placeholders made from the number.
    /// </summary>
    public void yoninmeReset()
    {
        NpcName = "なかま" + CacheData.Entity.gameVars[10];
        NpcStatus = "いっしょに いるよ";
    }

    /// <summary>
    /// What a new map resets. lockonEvent, loadSitaFlag and restartFlag are kept: the map's Start
    /// reads them after this.
    /// </summary>
    public void resetFlags()
    {
        eventMode = eventWaitTap = eventEndFlag = eventNextPageFlag = eventWaitTimeFlag = false;
        toppatsuMode = false;
        itemErrorMode = false;
        menuMode = 0;
        statWindowNow = false;
        parsecMode = false;
        parsecNow = 0;
        walkingNow = false;
        bbgNo = 0;
    }

    /// <summary>
    /// Saves the game state into slot 11, with its date, and commits it.
    /// </summary>
    public void autoSaving()
    {
        SaveUse.writeSlot(11);
        SaveData.Save();
    }

    /// <summary>
    /// Returns to the ship's map (24) at the position kept there.
    /// </summary>
    public void returnShip()
    {
        CacheData.Entity.wpX = CacheData.Entity.tpX = CacheData.Entity.spX;
        CacheData.Entity.wpY = CacheData.Entity.tpY = CacheData.Entity.spY;
        FadeManager.Instance.LoadLevel("map24", 1f, true);
    }

    /// <summary>
    /// Plays the rewarded video when the ad service can. No reward is known.
    /// </summary>
    public void PlayAdMovie()
    {
        if (MovieAdManager.Instance.CanPlay())
        {
            MovieAdManager.Instance.Play();
        }
    }

    public void PushTojiruButton()
    {
        mapManager.PushTojiruButton();
    }
}
