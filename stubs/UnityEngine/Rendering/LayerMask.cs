// Stand-in for the Unity engine: LayerMask; the only layer the scripts name is the game's "player" layer (8).
namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The layer's index, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == "player" ? 8 : -1;
        }
    }
}
