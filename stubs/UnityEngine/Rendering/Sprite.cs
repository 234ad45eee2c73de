// Stand-in for the Unity engine: Sprite; `new Sprite()` is a blank placeholder.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
