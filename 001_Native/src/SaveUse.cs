/*
 * Saves the game into the slot chosen in the menu and then shows that slot's summary. pushSaveUse
 * first checks for an open message panel. If none is up, it bumps the save counter, has writeSlot
 * store every CacheData field under keys ending in the slot number, calls SaveData.Save, and shows
 * a confirmation through errorMes. saveDisplayUpdate reads a few of those same keys back, so key
 * names in writeSlot and saveDisplayUpdate must stay identical.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveUse : MonoBehaviour {
  /// <summary>
  /// Slot number, copied from nowSelect[1] on each save.
  /// </summary>
  int sNo;
  /// <summary>
  /// Timestamp returned by writeSlot; here it is only used in the debug log.
  /// </summary>
  string sDate;
  public GameObject dName;
  public GameObject dDate;
  public GameObject dData;

  // Use this for initialization
  void Start () {
  }

  // セーブデータ
  public void pushSaveUse () {
    // While a message panel is up, a press only dismisses it and nothing is saved.
    if (FlagManager.Instance.itemErrorMode) {
      FlagManager.Instance.itemErrorKaijo();
    } else {
      sNo = FlagManager.Instance.nowSelect[1];
      // The counter key has no slot suffix, so one value is shared by every slot.
      CacheData.Entity.saveCounter++;
      SaveData.SetInt("SAVE_COUNTER", CacheData.Entity.saveCounter);
      sDate = writeSlot(sNo);
      // Save runs once, after writeSlot has set every key of the slot, not once per key.
      SaveData.Save();
      Debug.Log(FlagManager.Instance.nowSelect[1] + "番にセーブ！" + sDate);
      // The summary is rebuilt from the stored keys, so it shows what was just written rather than
      // the cache.
      saveDisplayUpdate(FlagManager.Instance.nowSelect[1]);
      AudioManager.Instance.PlaySE("se47", 1);
      errorMes("<color=#ff7777ff>「ノート" + FlagManager.Instance.nowSelect[1] + "」</color> に ほぞんしたよ !\n\nゲームは いちにち 1じかん !\nあとは おそとで あそぼうね !");
    }
  }

  /// <summary>
  /// Writes the game state into slot sNo with the current date, which it returns. FlagManager's
  /// autosave uses it for slot 11.
  /// </summary>
  public static string writeSlot (int sNo) {
      System.DateTime now = System.DateTime.Now;
      // Local time formatted as yyyy/MM/dd, two spaces, then HH:mm:ss, matching the width of the
      // "----/--/--  --:--:--" placeholder used in saveDisplayUpdate.
      string sDate = now.Year.ToString("0000") + "/";
      sDate += now.Month.ToString("00") + "/";
      sDate += now.Day.ToString("00") + "  ";
      sDate += now.Hour.ToString("00") + ":";
      sDate += now.Minute.ToString("00") + ":";
      sDate += now.Second.ToString("00");
      // Each key is a field name plus the slot number. For slot 3 this gives "LEVEL_3", and in the
      // loops "GAME_FLAG" + i + "_" + slot gives "GAME_FLAG329_3" for flag 329.
      SaveData.SetString("SAVE_DATE_" + sNo, sDate);
      SaveData.SetString("NOW_MAP_NAME_" + sNo, CacheData.Entity.nowMapName);
      SaveData.SetInt("NOW_MAP_NO_" + sNo, CacheData.Entity.nowMapNo);
      SaveData.SetFloat("TPX_" + sNo, CacheData.Entity.tpX);
      SaveData.SetFloat("TPY_" + sNo, CacheData.Entity.tpY);
      SaveData.SetFloat("ACTX_" + sNo, CacheData.Entity.actionX);
      SaveData.SetFloat("ACTY_" + sNo, CacheData.Entity.actionY);
      SaveData.SetFloat("PSCX_" + sNo, CacheData.Entity.parsecX);
      SaveData.SetFloat("PSCY_" + sNo, CacheData.Entity.parsecY);
      SaveData.SetFloat("SPX_" + sNo, CacheData.Entity.spX);
      SaveData.SetFloat("SPY_" + sNo, CacheData.Entity.spY);
      SaveData.SetInt("NOW_BGM_" + sNo, CacheData.Entity.nowBgm);
      SaveData.SetInt("ENEMY_ZONE_" + sNo, CacheData.Entity.enemyZone);
      SaveData.SetInt("ST_GOLD_" + sNo, CacheData.Entity.stGold);
      SaveData.SetInt("GOLD_POOL_" + sNo, CacheData.Entity.goldPool);
      SaveData.SetInt("NOW_HP_" + sNo, CacheData.Entity.nowHp);
      SaveData.SetInt("NOW_MP_" + sNo, CacheData.Entity.nowMp);
      SaveData.SetInt("MAX_HP_" + sNo, CacheData.Entity.maxHp);
      SaveData.SetInt("MAX_MP_" + sNo, CacheData.Entity.maxMp);
      SaveData.SetInt("NOW_EXP_" + sNo, CacheData.Entity.nowExp);
      SaveData.SetInt("LEVEL_" + sNo, CacheData.Entity.level);
      SaveData.SetInt("NEXT_EXP_" + sNo, CacheData.Entity.nextExp);
      SaveData.SetInt("SHINKOUDO_" + sNo, CacheData.Entity.shinkoudo);
      SaveData.SetInt("NOW_PLANET_NO_" + sNo, CacheData.Entity.nowPlanetNo);
      // Loop counts are fixed here (512, 10, 128, 16, 64, 20, 3). A CacheData array shorter than
      // its count throws IndexOutOfRangeException. Bools are stored as 1 or 0.
      for(int i = 0; i < 512; i++) {
        SaveData.SetInt("GAME_FLAG" + i + "_" + sNo, CacheData.Entity.gameFlag[i] ? 1 : 0);
      }
      for(int i = 0; i < 10; i++) {
        SaveData.SetInt("APURI_FLAG" + i + "_" + sNo, CacheData.Entity.apuriFlag[i] ? 1 : 0);
      }
      for(int i = 0; i < 128; i++) {
        SaveData.SetInt("TEKI_BEAT" + i + "_" + sNo, CacheData.Entity.tekiBeat[i]);
      }
      for(int i = 0; i < 16; i++) {
        SaveData.SetInt("GAME_VARS" + i + "_" + sNo, CacheData.Entity.gameVars[i]);
      }
      for(int i = 0; i < 64; i++) {
        SaveData.SetInt("NIKKI" + i + "_" + sNo, CacheData.Entity.nikki[i]);
      }
      // One loop writes six per-item arrays by the same index, so each of them needs at least 20
      // entries.
      for(int i = 0; i < 20; i++) {
        SaveData.SetInt("ITEMS" + i + "_" + sNo, CacheData.Entity.items[i]);
        SaveData.SetInt("ITEM_FLAG" + i + "_" + sNo, CacheData.Entity.itemFlag[i] ? 1 : 0);
        SaveData.SetInt("SOUBI_FLAG" + i + "_" + sNo, CacheData.Entity.soubiFlag[i] ? 1 : 0);
        SaveData.SetInt("SOUBI_SHITERU" + i + "_" + sNo, CacheData.Entity.soubiShiteru[i]);
        SaveData.SetInt("DAIJI" + i + "_" + sNo, CacheData.Entity.daiji[i] ? 1 : 0);
        SaveData.SetInt("MAGIC" + i + "_" + sNo, CacheData.Entity.magic[i] ? 1 : 0);
      }
      for(int i = 0; i < 3; i++) {
        SaveData.SetInt("MOYOOSI" + i + "_" + sNo, CacheData.Entity.moyoosi[i]);
        SaveData.SetInt("SOUBI" + i + "_" + sNo, CacheData.Entity.soubi[i]);
        SaveData.SetInt("TOIREIKITAI" + i + "_" + sNo, CacheData.Entity.toireikitai[i] ? 1 : 0);
        SaveData.SetInt("KAZEHIITERU" + i + "_" + sNo, CacheData.Entity.kazehiiteru[i] ? 1 : 0);
        SaveData.SetInt("DOKU" + i + "_" + sNo, CacheData.Entity.doku[i] ? 1 : 0);
        SaveData.SetInt("GAMAN" + i + "_" + sNo, CacheData.Entity.gaman[i]);
        SaveData.SetInt("KOUGEKI" + i + "_" + sNo, CacheData.Entity.kougeki[i]);
      }
      return sDate;
  }

  // displayUpdate
  public void saveDisplayUpdate (int no) {
    // Game flag 329 is read from the slot's saved data, not the live cache, so the star reflects
    // that flag as it was at save time.
    if (SaveData.GetInt("GAME_FLAG329_" + no ,0) == 1) {
      dName.GetComponent<Text>().text = "ノート" + no + " ☆";
    } else {
      dName.GetComponent<Text>().text = "ノート" + no;
    }
    // These defaults appear for a slot that has never been written.
    dDate.GetComponent<Text>().text = SaveData.GetString("SAVE_DATE_" + no,"----/--/--  --:--:--");
    dData.GetComponent<Text>().text =
      "ほぞんばしょ ・・・ " + SaveData.GetString("NOW_MAP_NAME_" + no,"(データなし)") +
      "\nぼうやのにっき ・・・ " + SaveData.GetInt("SHINKOUDO_" + no,0) + "ページめ" +
      "\nみんなのせいちょう ・・・ " + SaveData.GetInt("LEVEL_" + no,0);
  }

  // エラーメッセージ
  void errorMes (string naiyo = "エラー!") {
    // Needs this exact object path in the scene, or Find returns null and GetComponent throws.
    GameObject.Find("PanelEventText/ImageSerifWindow/TextEventSerif").GetComponent<Text>().text = naiyo;
    FlagManager.Instance.ObjectMover("PanelEventText", 0, 0, 0.1f);
    // With itemErrorMode set, the next pushSaveUse call goes to itemErrorKaijo, so a second press
    // closes this message instead of saving again.
    FlagManager.Instance.itemErrorMode = true;
    FlagManager.Instance.startTapWait(true);
  }
}
