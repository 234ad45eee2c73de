// Stand-in for the Unity engine: SpriteRenderer, which keeps its sprite.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
