using UnityEngine;

/// <summary>
/// One enemy's data, on its prefab Resources/enemy/ene{n}. The *Kiku flags mark what works on it.
/// </summary>
public class EnemyStatus : MonoBehaviour
{
    public string Name;
    public string zukanText;    //図鑑の説明
    public int HP;
    public int kougeki;         //こうげき
    public int exp;             //もらえるがんばったスタンプ
    public int gold;            //もらえるおこづかい
    public int weakPoint;       //じゃくてん 0〜3
    public int zukanBack;       //図鑑の背景番号
    public bool dokuKiku;
    public bool fuuinKiku;
    public bool sleepKiku;
    public bool onaraKiku;
    public bool mero2Kiku;
    public bool diffHalfKiku;
    public bool attHalfKiku;
}
