/*
 * On start, plays an optional clip, waits waitTime seconds of scaled time, then reloads the active
 * scene through SceneUtil.
 */
using UnityEngine;
using System.Collections;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/DeadParticle")]
  public class DeadParticle : MonoBehaviour {
    public AudioClip _Clip;
    public float waitTime = 3f;

    IEnumerator Start () {
      if (_Clip != null) {
        AudioUtility.PlayClipAtPoint (_Clip, transform.position, 0.1f);
      }
      yield return new WaitForSeconds (waitTime);
      SceneUtil.LoadScene(SceneUtil.activeSceneName);
    }
  }
}
