/*
 * Calls Goal on a Player entering the trigger, then removes only this component so it cannot fire
 * again.
 */
using UnityEngine;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/Goal")]
  public class Goal : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other) {
      var player = other.GetComponent<Player>();
      if (player != null) {
        player.Goal();
        Destroy(this);
      }
    }
  }
}
