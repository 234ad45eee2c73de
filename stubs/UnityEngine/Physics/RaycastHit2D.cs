// Stand-in for the Unity engine: RaycastHit2D, the result of Physics2D.Raycast.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		/// <summary>The collider hit, or null.</summary>
		public Collider2D collider { get; }

		internal RaycastHit2D(Collider2D collider) { this.collider = collider; }
	}
}
