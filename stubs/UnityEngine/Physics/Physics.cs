// Stand-in for the Unity engine: Physics (3D); the plain physics has no 3D shapes, so nothing is ever hit.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			return false;
		}
	}
}
