// Stand-in for the Unity engine: Canvas, which keeps its render mode and camera.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }
}
