using UnityEngine;

namespace Nostalgia.Example {
  /// <summary>
  /// The player character.
  /// </summary>
  [AddComponentMenu("Nostalgia/Example/Player")]
  public class Player : MonoBehaviour {
    public void ClearGround() {
    }

    public void Goal() {
    }

    void Dead() {
    }
  }
}
