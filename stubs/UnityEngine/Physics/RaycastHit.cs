// Stand-in for the Unity engine: RaycastHit, the result of Physics.Raycast.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; }
	}
}
