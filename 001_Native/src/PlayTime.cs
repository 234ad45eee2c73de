/*
 * Counts play time once per second and shows it as hours:minutes:seconds in this object's Text.
 * The coroutine started in Start waits one second per pass and calls onTimer. The counters are
 * stored in CacheData.Entity.gameVars[6], [7] and [8] (seconds, minutes, hours), which are the
 * values LoadUse restores from a save.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayTime : MonoBehaviour {

  private string playtime;

  private void Start() {
    base.StartCoroutine(this.loop());
  }

  private IEnumerator loop() {
    while (true) {
      yield return new WaitForSeconds(1f);
      this.onTimer();
    }
  }

  private void onTimer() {
    this.playtime = string.Empty;
    // Counting stops once hours reach 1000 or game flag 444 is set, but the text still refreshes.
    // For example, 00:59:59 becomes 01:00:00 through both wraps.
    if (CacheData.Entity.gameVars[8] < 1000 && !CacheData.Entity.gameFlag[444]) {
      CacheData.Entity.gameVars[6]++;
      if (CacheData.Entity.gameVars[6] == 60) {
        CacheData.Entity.gameVars[6] = 0;
        CacheData.Entity.gameVars[7]++;
        if (CacheData.Entity.gameVars[7] == 60) {
          CacheData.Entity.gameVars[7] = 0;
          CacheData.Entity.gameVars[8]++;
        }
      }
    }
    // The "00" format pads to at least two digits, so 100 hours or more shows three digits.
    this.playtime += CacheData.Entity.gameVars[8].ToString("00") + ":" + CacheData.Entity.gameVars[7].ToString("00") + ":" + CacheData.Entity.gameVars[6].ToString("00");
    base.GetComponent<Text>().text = this.playtime;
  }
}
