/*
 * Moves the body by a constant velocity each physics step and destroys the object once it leaves a
 * box placed around its starting position.
 */
using UnityEngine;

namespace Nostalgia.Example
{
  [AddComponentMenu("Nostalgia/Example/MoveFloor")]
  public class MoveFloor
    : MonoBehaviour
  {
    public Vector2 speed = new Vector2(0, -5f);
    public Bounds bounds = new Bounds(Vector3.zero, new Vector3(50, 50));

    Bounds _CheckArea;
    Rigidbody2D _Rigidbody;

    void Awake()
    {
      _Rigidbody = GetComponent<Rigidbody2D>();
      // Bounds are offset by the start position, so the defaults allow 25 units in each direction.
      _CheckArea = new Bounds(bounds.center + transform.position, bounds.size);
    }

    void FixedUpdate()
    {
      var position = _Rigidbody.position;
      position += speed * Time.fixedDeltaTime;
      _Rigidbody.MovePosition(position);
      if (!_CheckArea.Contains(position))
        Destroy(gameObject);
    }
  }
}
