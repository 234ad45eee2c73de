// Stand-in for the Unity engine: Light, which keeps its range only.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
    }
}
