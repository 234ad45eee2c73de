// Stand-in for the Unity engine: Collider, the 3D collider base (no shape in the plain physics).
namespace UnityEngine
{
	public class Collider : Component
	{
	}
}
