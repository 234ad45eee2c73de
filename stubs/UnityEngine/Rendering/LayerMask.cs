// Stand-in for the Unity engine: LayerMask; the layers are Unity's built-in ones plus the game's "player" layer.
namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The layer's index, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "player": return 8;
                default: return -1;
            }
        }
    }
}
