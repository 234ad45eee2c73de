// Stand-in for the Unity engine: Rigidbody2D, moved by Physics2D.Step (no gravity, mass 1).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		Vector2? moveTo;

		public Vector2 velocity { get; set; }

		public Vector2 position => transform.position;

		/// <summary>Taken at the next physics step, in place of that step's velocity move.</summary>
		public void MovePosition(Vector2 position) { moveTo = position; }

		public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }

		internal void Step()
		{
			Vector2 p = moveTo ?? position + velocity * Time.fixedDeltaTime;
			moveTo = null;
			transform.position = new Vector3(p.x, p.y, transform.position.z);
		}
	}
}
