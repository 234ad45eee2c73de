using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One key item of the key-item window: seen and pressable only while the party holds it
/// (daiji[itemNo]); a press shows its name.
/// </summary>
public class DaijiButton : MonoBehaviour {

  public int itemNo;
  public string itemName = string.Empty;
  public GameObject cursol;
  public GameObject nameDisp;

  public void pushItemButton () {
    cursol.transform.position = transform.position;
    nameDisp.GetComponent<Text>().text = itemName;
    AudioManager.Instance.PlaySE("se0", 1);
  }

  void Update () {
    // dispUpdate
    if (FlagManager.Instance.daijiDispUpdate[itemNo]) {
      GetComponent<Image>().enabled = CacheData.Entity.daiji[itemNo];
      GetComponent<Button>().enabled = CacheData.Entity.daiji[itemNo];
      FlagManager.Instance.daijiDispUpdate[itemNo] = false;
    }
  }
}
