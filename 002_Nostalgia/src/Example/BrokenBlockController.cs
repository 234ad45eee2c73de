/*
 * On start, plays an optional clip quietly, pushes every child Rigidbody2D outward and upward,
 * then destroys the whole object after lifeTime seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/BrokenBlockController")]
  public class BrokenBlockController : MonoBehaviour {
    public AudioClip clip;
    public Vector2 force = new Vector2(250f, 1000f);
    public float lifeTime = 3f;

    void Start () {
      if (clip != null) {
        AudioUtility.PlayClipAtPoint (clip, transform.position, 0.1f);
      }
      foreach (var rigid in GetComponentsInChildren<Rigidbody2D>()) {
        // The horizontal push takes the sign of the child's local x, so left pieces fly left; each
        // unit of local y adds 100 upward force.
        rigid.AddForce(new Vector2(Mathf.Sign(rigid.transform.localPosition.x) * force.x,
            (force.y + 100 * rigid.transform.localPosition.y)));
      }
      Destroy(gameObject, lifeTime);
    }
  }
}
