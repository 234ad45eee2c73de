// Stand-in for the Unity engine: MaterialPropertyBlock, which keeps colours by property ID.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value)
        {
            colors[nameID] = value;
        }

        public Color GetColor(int nameID)
        {
            Color value;
            return colors.TryGetValue(nameID, out value) ? value : default(Color);
        }
    }
}
