/*
 * While the status window or a battle menu is open, a panel at sibling index 5+hosei drops to
 * 4+hosei. Otherwise it is put back at 5+hosei, which changes its UI draw order.
 */
using UnityEngine;

public class TekiObjPanel : MonoBehaviour {

  int sort;
  public int hosei;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
    sort = transform.GetSiblingIndex();
    if (FlagManager.Instance.statWindowNow || BattleManager.Instance.battleMenuOpened > 0) {
      // かいくんのすぐ後ろへ
      if (sort == 5 + hosei) {
        transform.SetSiblingIndex(4 + hosei);
      }
    } else if (!FlagManager.Instance.statWindowNow &&
               BattleManager.Instance.battleMenuOpened == 0 &&
               sort != 5 + hosei) {
      // かいくんのすぐ前へ
			transform.SetSiblingIndex(5 + hosei);
		}
	}

}
