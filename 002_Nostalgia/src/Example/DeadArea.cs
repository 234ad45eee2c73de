/*
 * Trigger area that sends a Dead message to any entering collider tagged Player.
 */
using UnityEngine;

namespace Nostalgia.Example {
  /// must use OnTriggerEnter2D instead of OnCollisionEnter2D
  [AddComponentMenu("Nostalgia/Example/DeadArea")]
  public class DeadArea : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other) {
      if (other.tag == "Player") {
        other.SendMessage("Dead");
      }
    }
  }
}
