/*
 * Runs a battle against one enemy, one turn per coroutine. battleInit loads the enemy prefab,
 * clears the status flags, starts the music and hands over to commandMachi, which shows the
 * command buttons. A command sets battlePhase and calls KougekiKeisan, which hides the buttons and
 * starts turn. turn carries out the party's action, then poison, then either the win (kachi) or
 * the enemy's attack, and finally defeat or the next command. Each message waits in mes until
 * battleKeyWait is set false, and the party's numbers live in CacheData.Entity.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle: one enemy against the party. The field code reads and writes its state; the
/// command panel (BattleWindow), ItemUse and MagicUse hand it the party's command.
/// </summary>
public class BattleManager : SingletonMonoBehaviour<BattleManager>
{
    /// <summary>
    /// Noraml (0) is the field; the others are battles (戦闘中バトル・戦闘中ボスクエスト).
    /// </summary>
    public enum BattleMode { Noraml, Battle, BossQuest }

    public BattleMode battleMode;
    /// <summary>
    /// A value with no case leaves the message empty and the damage 0, so only the enemy's turn
    /// happens.
    /// </summary>
    public int battlePhase;                 //KougekiKeisanが実行する段階。400〜アイテム、500〜まほう
    public bool battleItemTukatta;          //このターンにアイテムを使った
    public bool battlePokoruTukatta;        //このターンにまほうを使った
    public bool battleCommandWait;          //コマンド入力待ち
    public int battleMenuOpened;            //0なし 1アイテム 2まほう 3そうび
    public bool battleKeyWait;              //戦闘メッセージのタップ待ち
    public GameObject battleWindow;         //戦闘UI（BattleWindow付き）
    public GameObject mapManager;           //このマップのMapManager
    /// <summary>
    /// Added to 1 as a multiplier on that member's attack: 0.5 makes 10 into 15.
    /// </summary>
    public float[] bukiHosei = new float[3];  //武器の攻撃補正（割合）
    /// <summary>
    /// The three are summed and subtracted from the enemy's attack before the defence-up halving.
    /// </summary>
    public int[] bouguHosei = new int[3];     //防具の防御補正
    public int atkup;                       //0より大きいと攻撃アップ中
    public int dfsup;                       //0より大きいとまもりアップ中
    public bool tekiSleepNow;
    public bool tekiDokuNow;
    public bool tekiAHalfNow;
    public bool tekiDHalfNow;
    public bool tekiMero2Now;
    public bool tekiFuuinNow;
    public bool tekiOnaraNow;

    int tekiNo;                             //敵の番号（enemy/ene番号）
    GameObject teki;                        //表示中の敵
    EnemyStatus st;
    int tekiHp;

    MapManager map
    {
        // Looked up on each use, so mapManager must be set before any battle.
        get { return mapManager.GetComponent<MapManager>(); }
    }

    /// <summary>
    /// Starts a battle with enemy tekiNo (0: the enemy of the area, CacheData.enemyZone) in the
    /// given BattleMode, to the music bgm{bgmNo}.
    /// </summary>
    public void battleInit(int tekiNo, int mode, int bgmNo)
    {
        // Movement stays off until kachi turns it back on; a defeat leaves it off.
        FlagManager.Instance.idouDekiru = false;
        battleMode = (BattleMode)mode;
        this.tekiNo = tekiNo == 0 ? CacheData.Entity.enemyZone : tekiNo;
        //図鑑の「いまさっき」
        CacheData.Entity.gameVars[4] = this.tekiNo;
        BattleWindow bw = battleWindow.GetComponent<BattleWindow>();
        // For example, enemy 5 loads Resources "enemy/ene5", and the prefab must carry
        // EnemyStatus.
        teki = Instantiate((GameObject)Resources.Load("enemy/ene" + this.tekiNo));
        teki.transform.SetParent(bw.tekiObjPanel.transform, false);
        st = teki.GetComponent<EnemyStatus>();
        // Damage counts down this copy, so st.HP stays the maximum for the poison tick and the 516
        // readout.
        tekiHp = st.HP;
        tekiSleepNow = tekiDokuNow = tekiAHalfNow = tekiDHalfNow = tekiMero2Now = tekiFuuinNow = tekiOnaraNow = false;
        atkup = dfsup = 0;
        // PlayBGM keeps the track if it is already playing at full volume.
        AudioManager.Instance.PlayBGM("bgm" + bgmNo, 0.9f);
        battleWindow.SetActive(true);
        bw.battleMes.GetComponent<Text>().text = st.Name + "が あらわれた !";
        commandMachi();
    }

    //コマンド入力待ちへ
    void commandMachi()
    {
        // Back to the plain attack, so pushKougeki's phase 0 is also the default.
        battlePhase = 0;
        battleItemTukatta = battlePokoruTukatta = false;
        battleWindow.GetComponent<BattleWindow>().panelButtleBtn.SetActive(true);
        map.HirakuButtonDasu();
        battleCommandWait = true;
    }

    /// <summary>
    /// Runs the turn: the party's command (battlePhase 0 is the attack), then the enemy's.
    /// </summary>
    public void KougekiKeisan()
    {
        // Hidden for the length of the coroutine, so a second command cannot start another turn.
        battleWindow.GetComponent<BattleWindow>().panelButtleBtn.SetActive(false);
        map.HirakuButtonKesu();
        StartCoroutine(turn());
    }

    /// <summary>
    /// true: the message waits for a tap; false: it moves on.
    /// </summary>
    public void BattleKeyWait(bool wait)
    {
        battleKeyWait = wait;
    }

    IEnumerator mes(string naiyo)
    {
        battleWindow.GetComponent<BattleWindow>().battleMes.GetComponent<Text>().text = naiyo;
        BattleKeyWait(true);
        // Polled each frame; only something setting battleKeyWait false ends the wait.
        while (battleKeyWait)
        {
            yield return null;
        }
    }

    IEnumerator turn()
    {
        CacheData d = CacheData.Entity;
        // Snapshots for the heal messages below, which compare the values before and after the
        // action.
        int hp = d.nowHp;
        int mp = d.nowMp;
        int dmg = 0;
        string naiyo = "";
        switch (battlePhase)
        {
            case 0:
                float k = 0f;
                for (int i = 0; i < 3; i++)
                {
                    // Only members whose gameFlag[i] is set count. Example: two members at 10 with
                    // ratios 0.5 and 0 give 25, attack-up makes it 37.5, defence-down makes it 75,
                    // so dmg is 75.
                    if (d.gameFlag[i]) k += d.kougeki[i] * (1f + bukiHosei[i]);
                }
                if (atkup > 0) k *= 1.5f;
                if (tekiDHalfNow) k *= 2f;
                dmg = (int)k;
                naiyo = "みんなの こうげき !";
                break;
            case 24: naiyo = joutai(ref tekiOnaraNow, st.onaraKiku, "しびれた !"); break;
            // The larger of 20% of max HP and 30: at max HP 100 this heals 30.
            case 400: kaifuku(Mathf.Max((int)(d.maxHp * 0.2f), 30), 0); break;
            case 401: kaifuku(Mathf.Max((int)(d.maxHp * 0.4f), 100), 0); break;
            case 402: kaifuku(Mathf.Max((int)(d.maxHp * 0.6f), 500), 0); break;
            case 403: kaifuku(0, (int)(d.maxMp * 0.4f)); break;
            case 404: kaifuku(0, (int)(d.maxMp * 0.8f)); break;
            case 405: case 508: naiyo = toire(); break;
            case 406: naiyo = naosu(false, true); break;
            case 407: naiyo = naosu(true, false); break;
            case 408: kaifuku(d.maxHp, 0); break;
            case 409: kaifuku((int)(d.maxHp * 0.5f), (int)(d.maxMp * 0.5f)); break;
            case 410: dmg = 50; naiyo = "トウガラシボールを なげた !"; break;
            case 411: dmg = 100; naiyo = "ダジャレメガネで ダジャレを いった !"; break;
            case 412: dmg = 150; naiyo = "かみなりでんちが ひかった !"; break;
            // gameFlag[202] raises the heal from 80 to 100.
            case 500: kaifuku(d.gameFlag[202] ? 100 : 80, 0); break;
            case 501: kaifuku(d.gameFlag[202] ? 300 : 250, 0); break;
            case 502: kaifuku(d.maxHp, 0); break;
            case 503: naiyo = joutai(ref tekiSleepNow, st.sleepKiku, "ねむった !"); break;
            case 504: naiyo = joutai(ref tekiDokuNow, st.dokuKiku, "どくを くらった !"); break;
            case 505: naiyo = joutai(ref tekiAHalfNow, st.attHalfKiku, "つよさが ダウンした !"); break;
            case 506: naiyo = joutai(ref tekiDHalfNow, st.diffHalfKiku, "まもりが ダウンした !"); break;
            case 507: naiyo = naosu(true, true); break;
            case 509: naiyo = joutai(ref tekiMero2Now, st.mero2Kiku, "メロメロに なった !"); break;
            case 510: atkup = 1; naiyo = "みんなの つよさが アップした !"; break;
            case 511: dfsup = 1; naiyo = "みんなの まもりが アップした !"; break;
            case 512: dmg = 60; naiyo = "ほのおの まほう !"; break;
            case 513: dmg = 80; naiyo = "こおりの まほう !"; break;
            case 514: dmg = 100; naiyo = "かみなりの まほう !"; break;
            case 515: naiyo = joutai(ref tekiFuuinNow, st.fuuinKiku, "とくしゅこうげきを ふういんされた !"); break;
            // Only a readout, with no damage and no HP change.
            case 516: naiyo = st.Name + "の げんき：" + tekiHp + " / " + st.HP; break;
            case 517:
                //げんきのはんぶんを つかう
                d.nowHp -= d.nowHp / 2;
                FlagManager.Instance.statDispUpdate = true;
                dmg = 300;
                naiyo = "ビッグバン !";
                break;
        }
        // A heal replaces the action text, and the MP line is appended; TrimStart drops the
        // leading newline when the text was empty.
        if (d.nowHp > hp) naiyo = "みんなの げんきが " + (d.nowHp - hp) + " かいふくした !";
        if (d.nowMp > mp) naiyo = (naiyo + "\nゆうこの まりょくが " + (d.nowMp - mp) + " かいふくした !").TrimStart();
        if (dmg > 0)
        {
            tekiHp -= dmg;
            //たたかれると めをさまし、しびれもとれる
            tekiSleepNow = tekiOnaraNow = false;
            damageSuuji(teki.transform, dmg);
            GetComponent<ObjectShaker>().Shake(teki);
            naiyo += "\n" + st.Name + "に " + dmg + "の ダメージ !";
        }
        yield return mes(naiyo);

        if (tekiDokuNow && tekiHp > 0)
        {
            // A tenth of max HP, at least 1: HP 25 gives 2 and HP 5 gives 1.
            dmg = Mathf.Max(st.HP / 10, 1);
            tekiHp -= dmg;
            damageSuuji(teki.transform, dmg);
            yield return mes(st.Name + "は どくで " + dmg + "の ダメージ !");
        }
        // Checked after poison and before the enemy acts, so a poison kill still wins.
        if (tekiHp <= 0)
        {
            yield return kachi();
            yield break;
        }

        //敵のターン
        if (tekiSleepNow || tekiOnaraNow)
        {
            yield return mes(st.Name + "は うごけない !");
        }
        else
        {
            dmg = st.kougeki;
            // Both halvings come before the armour. Example: attack 40 halves to 20 and again to
            // 10, armour 6 leaves 4, and defence-up gives 2.
            if (tekiAHalfNow) dmg /= 2;
            if (tekiMero2Now) dmg /= 2;
            dmg -= bouguHosei[0] + bouguHosei[1] + bouguHosei[2];
            if (dfsup > 0) dmg /= 2;
            // A hit always does at least 1.
            if (dmg < 1) dmg = 1;
            // Clamped so the exact zero test below catches defeat.
            d.nowHp = Mathf.Max(d.nowHp - dmg, 0);
            FlagManager.Instance.statDispUpdate = true;
            damageSuuji(map.hpSuuji.transform, dmg);
            yield return mes(st.Name + "の こうげき !\nみんなは " + dmg + "の ダメージを うけた !");
        }
        if (d.nowHp == 0)
        {
            yield return mes("みんなは つかれて うごけなくなった…");
            // Leaves the field and reloads "first" with restartFlag set; the battle fields are not
            // reset here.
            FlagManager.Instance.gameMode = false;
            FlagManager.Instance.restartFlag = true;
            FadeManager.Instance.LoadLevel("first", 1f, true);
            yield break;
        }
        commandMachi();
    }

    void kaifuku(int hp, int mp)
    {
        // Passes 0 as the number, so with the item menu open kaifukuDisp redraws item slot 0.
        FlagManager.Instance.kaifukuShori(0, hp);
        FlagManager.Instance.kaifukuShoriMp(0, mp);
    }

    //敵を状態にする。kiku: その敵にきくか
    string joutai(ref bool now, bool kiku, string kekka)
    {
        // An enemy immune to a status writes false, which also clears that status if it was set
        // before.
        now = kiku;
        return st.Name + (kiku ? "は " + kekka : "には きかなかった…");
    }

    string toire()
    {
        for (int i = 0; i < 3; i++)
        {
            CacheData.Entity.moyoosi[i] = 0;
            CacheData.Entity.toireikitai[i] = false;
            FlagManager.Instance.toiletIconControl(i, false);
        }
        return "みんな スッキリ した !";
    }

    string naosu(bool doku, bool kaze)
    {
        for (int i = 0; i < 3; i++)
        {
            if (doku)
            {
                CacheData.Entity.doku[i] = false;
                FlagManager.Instance.dokuIconControl(i, false);
            }
            if (kaze)
            {
                CacheData.Entity.kazehiiteru[i] = false;
                FlagManager.Instance.kazeIconControl(i, false);
            }
        }
        return "みんなの " + (doku ? "どく " : "") + (kaze ? "かぜ " : "") + "が なおった !";
    }

    void damageSuuji(Transform parent, int dmg)
    {
        GameObject suuji = Instantiate(battleWindow.GetComponent<BattleWindow>().textDamage);
        suuji.transform.SetParent(parent, false);
        // Each hit gets its own number object, parented to the enemy or to the HP display.
        suuji.GetComponent<TextDamage>().damage = dmg;
    }

    //勝ち：いいこにした数、スタンプ、おこづかい
    IEnumerator kachi()
    {
        CacheData d = CacheData.Entity;
        Destroy(teki);
        // Indexed by enemy number, within the 128 entries of tekiBeat.
        d.tekiBeat[tekiNo]++;
        d.nowExp += st.exp;
        d.stGold += st.gold;
        string naiyo = st.Name + "を いいこにした !\nがんばったスタンプを " + st.exp + "こ、おこづかいを " + st.gold + "円 もらった !";
        if (d.nowExp >= d.nextExp)
        {
            // Experience is never spent: 25 against 10 raises the level once with next 20, then
            // once more with next 40.
            while (d.nowExp >= d.nextExp)
            {
                d.level++;
                d.nextExp *= 2;
            }
            naiyo += "\nみんなの せいちょうが " + d.level + " に なった !";
        }
        map.ExpLevelUpDate();
        FlagManager.Instance.statDispUpdate = true;
        yield return mes(naiyo);

        // Back to the field state, so commandMachi's flags are also cleared.
        battleMode = BattleMode.Noraml;
        battlePhase = 0;
        battleItemTukatta = battlePokoruTukatta = false;
        battleWindow.SetActive(false);
        //たたかいで開いたウインドウを、メニューが閉じているときの位置へ
        foreach (GameObject w in new[] { map.itemWindow, map.magicWindow, map.soubiWindow })
        {
            // -750 is the closed position of these windows.
            w.transform.localPosition = new Vector3(-750f, 0f, 0f);
        }
        // Returns to the map's music, kept in nowBgm.
        AudioManager.Instance.PlayBGM("bgm" + d.nowBgm, 0.9f);
        map.HirakuButtonDasu();
        FlagManager.Instance.idouDekiru = true;
    }
}
