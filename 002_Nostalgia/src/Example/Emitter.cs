/*
 * Spawns a copy of prefab at this position every interval seconds while the object lives,
 * parenting each copy to this object's parent; a null prefab ends the coroutine at once.
 */
using UnityEngine;
using System.Collections;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/Emitter")]
  public class Emitter : MonoBehaviour {
    public GameObject prefab;
    public float interval = 2f;
    IEnumerator Start () {
      if (prefab == null) yield break;
      while (true) {
        var instance = Instantiate(prefab, transform.position, Quaternion.identity);
        instance.transform.parent = gameObject.transform.parent;
        yield return new WaitForSeconds (interval);
      }
    }
  }
}
