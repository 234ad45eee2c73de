/*
 * A save-slot button that shows a slot's date, map name, SHINKOUDO, LEVEL and a star for game flag
 * 329. Pressing it moves the shared cursor onto the button and records the choice in FlagManager.
 * Numbers up to 10 go to nowSelect[1], which LoadUse reads. Higher numbers go to nowSelect[7] and
 * refer to slot itemNo - 10. Update polls saveDispUpdate[itemNo - 1] and redraws the same labels
 * once when that entry is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveButton : MonoBehaviour {

  public int itemNo;

  public GameObject cursol;

  public string itemName = string.Empty;

  public string itemDate = string.Empty;

  public string itemData = string.Empty;

  public GameObject nameDisp;

  public GameObject Date;

  public GameObject Data;

  private void Start() {
  }

  public void pushItemButton() {
    this.cursol.transform.position = base.transform.position;
    int num = this.itemNo;
    // For example, itemNo 12 reads keys ending in "_2" and stores 12 in nowSelect[7]. itemNo 10 is
    // not reduced and still counts as slot 10.
    if (num > 10) {
      num -= 10;
      SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[7] = this.itemNo;
    }
    else {
      SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[1] = this.itemNo;
    }
    // This is the same GAME_FLAG329 key that LoadUse reads, and a stored 1 adds the star.
    if (SaveData.GetInt("GAME_FLAG329_" + num, 0) == 1) {
      this.nameDisp.GetComponent<Text>().text = this.itemName + " ☆";
    }
    else {
      this.nameDisp.GetComponent<Text>().text = this.itemName;
    }
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se0", 1f);
    // An empty slot has no SAVE_DATE key, so the placeholder date is shown.
    this.Date.GetComponent<Text>().text = SaveData.GetString("SAVE_DATE_" + num, "----/--/--  --:--:--");
    this.Data.GetComponent<Text>().text = "ほぞんばしょ ・・・ " + SaveData.GetString("NOW_MAP_NAME_" + num, "(データなし)") + "\nぼうやのにっき ・・・ " + SaveData.GetInt("SHINKOUDO_" + num, 0).ToString() + "ページめ\nみんなのせいちょう ・・・ " + SaveData.GetInt("LEVEL_" + num, 0).ToString();
  }

  private void Update() {
    int num = this.itemNo;
    if (num > 10) {
      num -= 10;
    }
    // The array is indexed by itemNo - 1, so itemNo must be at least 1 and within the array's
    // length.
    if (SingletonMonoBehaviour<FlagManager>.Instance.saveDispUpdate[this.itemNo - 1]) {
      Debug.Log("saveDispUpdate!");
      this.cursol.transform.position = base.transform.position;
      if (SaveData.GetInt("GAME_FLAG329_" + num, 0) == 1) {
        this.nameDisp.GetComponent<Text>().text = this.itemName + " ☆";
      }
      else {
        this.nameDisp.GetComponent<Text>().text = this.itemName;
      }
      this.Date.GetComponent<Text>().text = SaveData.GetString("SAVE_DATE_" + num, "----/--/--  --:--:--");
      this.Data.GetComponent<Text>().text = "ほぞんばしょ ・・・ " + SaveData.GetString("NOW_MAP_NAME_" + num, "(データなし)") + "\nぼうやのにっき ・・・ " + SaveData.GetInt("SHINKOUDO_" + num, 0).ToString() + "ページめ\nみんなのせいちょう ・・・ " + SaveData.GetInt("LEVEL_" + num, 0).ToString();
      // Clearing the entry makes each request redraw the labels only once.
      SingletonMonoBehaviour<FlagManager>.Instance.saveDispUpdate[this.itemNo - 1] = false;
    }
  }
}
