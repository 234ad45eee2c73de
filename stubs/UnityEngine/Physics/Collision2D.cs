// Stand-in for the Unity engine: Collision2D, what OnCollisionEnter2D receives about the other side.
namespace UnityEngine
{
	public class Collision2D
	{
		readonly Collider2D other;
		readonly Rigidbody2D otherBody;

		internal Collision2D(Collider2D other, Rigidbody2D otherBody) { this.other = other; this.otherBody = otherBody; }

		/// <summary>The other side's body object when it has one, else its collider's object, as in Unity.</summary>
		public GameObject gameObject => otherBody != null ? otherBody.gameObject : other.gameObject;
		public Transform transform => gameObject.transform;
	}
}
