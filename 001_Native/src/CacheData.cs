/// <summary>
/// The one game state (CacheData.Entity) that every scene reads and the save slots store. The array
/// sizes match the save and load loops.
/// </summary>
public class CacheData
{
  public static readonly CacheData Entity = new CacheData();

  public string nowMapName;
  public int nowMapNo;
  public float tpX, tpY;
  public float wpX, wpY;
  public float spX, spY;
  public float actionX, actionY;
  public float parsecX, parsecY;
  public int nowBgm;
  public int enemyZone;
  public int stGold;
  public int goldPool;
  public int nowHp, nowMp, maxHp, maxMp;
  public int nowExp, level, nextExp;
  public int shinkoudo;
  public int nowPlanetNo;

  public bool[] gameFlag;
  public bool[] apuriFlag;
  public int[] tekiBeat;
  public int[] gameVars;
  public int[] nikki;
  public int[] items;
  public bool[] itemFlag;
  public bool[] soubiFlag;
  public int[] soubiShiteru;
  public bool[] daiji;
  public bool[] magic;
  public int[] moyoosi;
  public int[] soubi;
  public bool[] toireikitai;
  public bool[] kazehiiteru;
  public bool[] doku;
  public int[] gaman;
  public int[] kougeki;

  // Global values, not part of a slot: Refresh leaves them alone.
  public int saveCounter;
  public int clearCount;
  public int adOff;

  CacheData()
  {
    Refresh();
  }

  /// <summary>
  /// Sets a new game's state: map 3, only the hero in the party, nothing equipped, and the load
  /// code's defaults for the positions.
  /// </summary>
  public void Refresh()
  {
    nowMapName = string.Empty;
    nowMapNo = 3;
    tpX = tpY = wpX = wpY = 0f;
    spX = 39.5f;
    spY = 40.6f;
    actionX = 0f;
    actionY = -250f;
    parsecX = 300f;
    parsecY = 450f;
    nowBgm = enemyZone = stGold = goldPool = 0;
    nowHp = maxHp = 100;
    nowMp = maxMp = 30;
    nowExp = 0;
    level = 1;
    nextExp = 10;
    // The diary's first page: it opens at shinkoudo and looks at the page before.
    shinkoudo = 1;
    nowPlanetNo = 0;

    gameFlag = new bool[512];
    gameFlag[0] = true;
    apuriFlag = new bool[10];
    tekiBeat = new int[128];
    gameVars = new int[16];
    // One more than the 64 saved pages, since the diary looks at the page after the one shown.
    nikki = new int[65];
    items = new int[20];
    itemFlag = new bool[20];
    soubiFlag = new bool[20];
    // 3 is nobody and 20 is nothing.
    soubiShiteru = new int[20];
    for (int i = 0; i < 20; i++)
    {
      soubiShiteru[i] = 3;
    }
    daiji = new bool[20];
    magic = new bool[20];
    moyoosi = new int[3];
    soubi = new int[] { 20, 20, 20 };
    toireikitai = new bool[3];
    kazehiiteru = new bool[3];
    doku = new bool[3];
    // Moving frames before a member needs the toilet.
    gaman = new int[] { 3000, 3000, 3000 };
    kougeki = new int[] { 10, 10, 10 };
  }
}
