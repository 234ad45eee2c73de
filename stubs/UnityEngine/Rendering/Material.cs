// Stand-in for the Unity engine: Material, a blank one whose "_Color" is white.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }

        public Color GetColor(int nameID)
        {
            return new Color(1f, 1f, 1f, 1f);
        }
    }
}
