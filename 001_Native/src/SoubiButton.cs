/*
 * Equipment list button. A press puts the cursor on it, stores its item number in nowSelect[4] and
 * its cost in nowSoubiCost, and shows its name, description and bonus. Update shows or hides it
 * whenever that item's refresh flag is raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiButton : MonoBehaviour {

  public int itemNo; // 素材アイテム
  public string itemName = string.Empty;
  public string itemDesc = string.Empty;
  public int cost;
  public GameObject cursol;
  public GameObject nameDisp;
  public GameObject setumei;
  public GameObject costText;

	// Use this for initialization
	void Start () {

	}

  // 装備の選択
  public void pushItemButton () {
    cursol.transform.position = transform.position;
    FlagManager.Instance.nowSelect[4] = itemNo;
    FlagManager.Instance.nowSoubiCost = cost;
    nameDisp.GetComponent<Text>().text = itemName;
    setumei.GetComponent<Text>().text = itemDesc;
    // Items 0 to 9 show their cost as an attack percent, and items 10 and up as defence.
    if (itemNo < 10) {
      costText.GetComponent<Text>().text = "こうげきのちから ・・・ +" + cost + " %";
    } else {
      costText.GetComponent<Text>().text = "まもるちから ・・・ +" + cost;
    }
    AudioManager.Instance.PlaySE("se0", 1);
  }
  void Update () {
    // dispUpdate
    if (FlagManager.Instance.soubiDispUpdate[itemNo]) {
      if (!CacheData.Entity.soubiFlag[itemNo]) {
        GetComponent<Image>().enabled = false;
        GetComponent<Button>().enabled = false;
      } else {
        GetComponent<Image>().enabled = true;
        GetComponent<Button>().enabled = true;
      }
      FlagManager.Instance.soubiDispUpdate[itemNo] = false;
    }
  }

}
