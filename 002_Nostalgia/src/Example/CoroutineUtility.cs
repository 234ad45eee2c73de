/*
 * Coroutine that yields each frame until the given seconds of unscaled time pass, so it keeps
 * counting while timeScale is zero.
 */
using UnityEngine;
using System.Collections;

namespace Nostalgia.Example {
  public static class CoroutineUtility {
    public static IEnumerator WaitUnscaledSeconds(float seconds) {
      var time = Time.unscaledTime;
      while ((Time.unscaledTime - time) < seconds) {
        yield return null;
      }
    }
  }
}
