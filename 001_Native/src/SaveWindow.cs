/*
 * Opens the end-confirmation window on a button press, unless a message panel is up, in which case
 * the press only dismisses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveWindow : MonoBehaviour
{
    public GameObject endWindow;
	// Use this for initialization
	void Start ()
    {
	}
        public void endButtonPush() {
          if (FlagManager.Instance.itemErrorMode) {
            FlagManager.Instance.itemErrorKaijo();
          } else {
            AudioManager.Instance.PlaySE("yesno", 1);
            endWindow.SetActive(true);
          }
        }
}
