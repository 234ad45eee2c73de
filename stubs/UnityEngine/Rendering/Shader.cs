// Stand-in for the Unity engine: Shader, for property IDs only.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_IDs = new Dictionary<string, int>();

        /// <summary>The same name always gives the same ID.</summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!s_IDs.TryGetValue(name, out id)) s_IDs[name] = id = s_IDs.Count + 1;
            return id;
        }
    }
}
