using UnityEngine;

/// <summary>
/// The battle's state, read and written by the field code. The battle itself (battleInit,
/// KougekiKeisan, BattleKeyWait) is not written yet.
/// </summary>
public class BattleManager : SingletonMonoBehaviour<BattleManager>
{
    /// <summary>
    /// Noraml (0) is the field; the others are battles (戦闘中バトル・戦闘中ボスクエスト).
    /// </summary>
    public enum BattleMode { Noraml, Battle, BossQuest }

    public BattleMode battleMode;
    public int battlePhase;                 //KougekiKeisanが実行する段階。400〜アイテム、500〜まほう
    public bool battleItemTukatta;          //このターンにアイテムを使った
    public bool battlePokoruTukatta;        //このターンにまほうを使った
    public bool battleCommandWait;          //コマンド入力待ち
    public int battleMenuOpened;            //0なし 1アイテム 2まほう 3そうび
    public bool battleKeyWait;              //戦闘メッセージのタップ待ち
    public GameObject battleWindow;         //戦闘UI（BattleWindow付き）
    public GameObject mapManager;           //このマップのMapManager
    public float[] bukiHosei = new float[3];  //武器の攻撃補正（割合）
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

    public void battleInit(int a, int b, int c)
    {
    }

    public void KougekiKeisan()
    {
    }

    public void BattleKeyWait(bool wait)
    {
    }
}
