/*
 * Loads one save slot into CacheData.Entity and then moves to the saved map scene. The slot number
 * comes from FlagManager's nowSelect[1]. Every save key is a base name followed by "_" and that
 * slot number, and missing keys fall back to the defaults given in each read. pushLoadUse can stop
 * early in two cases: when the slot has no save, or when an error set by errorMes is still
 * showing. Otherwise it fills every cached field, sets the FlagManager load and game flags, and
 * starts the scene change last.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadUse : MonoBehaviour {

  /// <summary>
  /// Slot number for the load in progress, read once from nowSelect[1] and used to build every key.
  /// </summary>
  private int sNo;
  /// <summary>
  /// Scratch holder for stored integers that are turned into bools.
  /// </summary>
  private int boolint;

  private void Start() {
  }

  public void pushLoadUse() {
    // A slot counts as empty when SAVE_DATE_<slot> is missing, because the default "no" is
    // returned. A stored string equal to "no" is treated the same way. In either case only the
    // se14 sound plays.
    if (SaveData.GetString("SAVE_DATE_" + SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[1], "no") == "no") {
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.6f);
      return;
    }
    // While an item error is up, the press only clears it, and the button stays.
    if (SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode) {
      SingletonMonoBehaviour<FlagManager>.Instance.itemErrorKaijo();
      return;
    }
    // The button is deactivated before any reads, so it cannot take another press while the scene
    // fades.
    base.gameObject.SetActive(false);
    this.sNo = SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[1];
    CacheData.Entity.nowMapName = SaveData.GetString("NOW_MAP_NAME_" + this.sNo, string.Empty);
    CacheData.Entity.nowMapNo = SaveData.GetInt("NOW_MAP_NO_" + this.sNo, 0);
    CacheData.Entity.tpX = SaveData.GetFloat("TPX_" + this.sNo, 0f);
    CacheData.Entity.tpY = SaveData.GetFloat("TPY_" + this.sNo, 0f);
    CacheData.Entity.wpX = SaveData.GetFloat("TPX_" + this.sNo, 0f);
    CacheData.Entity.wpY = SaveData.GetFloat("TPY_" + this.sNo, 0f);
    // These position and HUD coordinates use non-zero defaults, so an older save that lacks the
    // keys still gets usable values instead of zeros.
    CacheData.Entity.spX = SaveData.GetFloat("SPX_" + this.sNo, 39.5f);
    CacheData.Entity.spY = SaveData.GetFloat("SPY_" + this.sNo, 40.6f);
    CacheData.Entity.actionX = SaveData.GetFloat("ACTX_" + this.sNo, 0f);
    CacheData.Entity.actionY = SaveData.GetFloat("ACTY_" + this.sNo, -250f);
    CacheData.Entity.parsecX = SaveData.GetFloat("PSCX_" + this.sNo, 300f);
    CacheData.Entity.parsecY = SaveData.GetFloat("PSCY_" + this.sNo, 450f);
    CacheData.Entity.nowBgm = SaveData.GetInt("NOW_BGM_" + this.sNo, 0);
    CacheData.Entity.enemyZone = SaveData.GetInt("ENEMY_ZONE_" + this.sNo, 0);
    CacheData.Entity.stGold = SaveData.GetInt("ST_GOLD_" + this.sNo, 0);
    CacheData.Entity.goldPool = SaveData.GetInt("GOLD_POOL_" + this.sNo, 0);
    CacheData.Entity.nowHp = SaveData.GetInt("NOW_HP_" + this.sNo, 0);
    CacheData.Entity.nowMp = SaveData.GetInt("NOW_MP_" + this.sNo, 0);
    CacheData.Entity.maxHp = SaveData.GetInt("MAX_HP_" + this.sNo, 0);
    CacheData.Entity.maxMp = SaveData.GetInt("MAX_MP_" + this.sNo, 0);
    CacheData.Entity.nowExp = SaveData.GetInt("NOW_EXP_" + this.sNo, 0);
    CacheData.Entity.level = SaveData.GetInt("LEVEL_" + this.sNo, 0);
    CacheData.Entity.nextExp = SaveData.GetInt("NEXT_EXP_" + this.sNo, 0);
    CacheData.Entity.shinkoudo = SaveData.GetInt("SHINKOUDO_" + this.sNo, 0);
    CacheData.Entity.nowPlanetNo = SaveData.GetInt("NOW_PLANET_NO_" + this.sNo, 0);
    // Flags are stored as ints, and only a stored 1 becomes true. A missing key or any other value
    // becomes false. For example, flag 329 of slot 2 is read from "GAME_FLAG329_2", which is the
    // same key SaveButton checks for its star.
    for (int i = 0; i < 512; i++) {
      this.boolint = SaveData.GetInt("GAME_FLAG" + i + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.gameFlag[i] = true;
      }
      else {
        CacheData.Entity.gameFlag[i] = false;
      }
    }
    for (int j = 0; j < 10; j++) {
      this.boolint = SaveData.GetInt("APURI_FLAG" + j + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.apuriFlag[j] = true;
      }
      else {
        CacheData.Entity.apuriFlag[j] = false;
      }
    }
    for (int k = 0; k < 128; k++) {
      CacheData.Entity.tekiBeat[k] = SaveData.GetInt("TEKI_BEAT" + k + "_" + this.sNo, 0);
    }
    for (int l = 0; l < 16; l++) {
      CacheData.Entity.gameVars[l] = SaveData.GetInt("GAME_VARS" + l + "_" + this.sNo, 0);
    }
    for (int m = 0; m < 64; m++) {
      CacheData.Entity.nikki[m] = SaveData.GetInt("NIKKI" + m + "_" + this.sNo, 0);
    }
    // A single index fills five 20-entry arrays, each with its own key prefix. The bool arrays use
    // the same 1-means-true rule as the flags above.
    for (int n = 0; n < 20; n++) {
      CacheData.Entity.items[n] = SaveData.GetInt("ITEMS" + n + "_" + this.sNo, 0);
      this.boolint = SaveData.GetInt("ITEM_FLAG" + n + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.itemFlag[n] = true;
      }
      else {
        CacheData.Entity.itemFlag[n] = false;
      }
      this.boolint = SaveData.GetInt("SOUBI_FLAG" + n + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.soubiFlag[n] = true;
      }
      else {
        CacheData.Entity.soubiFlag[n] = false;
      }
      CacheData.Entity.soubiShiteru[n] = SaveData.GetInt("SOUBI_SHITERU" + n + "_" + this.sNo, 0);
      this.boolint = SaveData.GetInt("DAIJI" + n + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.daiji[n] = true;
      }
      else {
        CacheData.Entity.daiji[n] = false;
      }
      this.boolint = SaveData.GetInt("MAGIC" + n + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.magic[n] = true;
      }
      else {
        CacheData.Entity.magic[n] = false;
      }
    }
    // These arrays have three entries each, indexed 0 to 2.
    for (int num = 0; num < 3; num++) {
      CacheData.Entity.moyoosi[num] = SaveData.GetInt("MOYOOSI" + num + "_" + this.sNo, 0);
      CacheData.Entity.soubi[num] = SaveData.GetInt("SOUBI" + num + "_" + this.sNo, 0);
      this.boolint = SaveData.GetInt("TOIREIKITAI" + num + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.toireikitai[num] = true;
      }
      else {
        CacheData.Entity.toireikitai[num] = false;
      }
      this.boolint = SaveData.GetInt("KAZEHIITERU" + num + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.kazehiiteru[num] = true;
      }
      else {
        CacheData.Entity.kazehiiteru[num] = false;
      }
      this.boolint = SaveData.GetInt("DOKU" + num + "_" + this.sNo, 0);
      if (this.boolint == 1) {
        CacheData.Entity.doku[num] = true;
      }
      else {
        CacheData.Entity.doku[num] = false;
      }
      CacheData.Entity.gaman[num] = SaveData.GetInt("GAMAN" + num + "_" + this.sNo, 0);
      CacheData.Entity.kougeki[num] = SaveData.GetInt("KOUGEKI" + num + "_" + this.sNo, 0);
    }
    Debug.Log(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[1] + "番をロード！");
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47", 1f);
    // Both FlagManager flags are set before LoadLevel, so they are already in place when the scene
    // change starts.
    SingletonMonoBehaviour<FlagManager>.Instance.loadSitaFlag = true;
    SingletonMonoBehaviour<FlagManager>.Instance.gameMode = true;
    // The scene name is "map" plus the restored map number. For example, NOW_MAP_NO 3 gives
    // "map3", and a missing key gives "map0".
    FadeManager.Instance.LoadLevel("map" + CacheData.Entity.nowMapNo, 2f, true);
  }

  /// <summary>
  /// Writes the message into the event panel text found by its hierarchy path and moves that panel
  /// to (0, 0). It then sets itemErrorMode, which makes the next pushLoadUse press clear the error
  /// instead of loading, and starts a tap wait.
  /// </summary>
  private void errorMes(string naiyo = "エラー!") {
    GameObject.Find("PanelEventText/ImageSerifWindow/TextEventSerif").GetComponent<Text>().text = naiyo;
    SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover("PanelEventText", 0f, 0f, 0.1f);
    SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode = true;
    SingletonMonoBehaviour<FlagManager>.Instance.startTapWait(true);
  }
}
