// Stand-in for the Unity engine: Renderer, which keeps its state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        MaterialPropertyBlock _PropertyBlock;

        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; }

        /// <summary>Keeps a copy of the block's values, as Unity does.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _PropertyBlock = new MaterialPropertyBlock();
            foreach (var pair in properties.colors) _PropertyBlock.colors[pair.Key] = pair.Value;
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.colors.Clear();
            if (_PropertyBlock != null)
                foreach (var pair in _PropertyBlock.colors) dest.colors[pair.Key] = pair.Value;
        }
    }
}
