// Stand-in for the Unity engine: Animator, which keeps its parameters; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, int> _Parameters;

        internal Dictionary<string, int> Parameters
        {
            get { return _Parameters ?? (_Parameters = new Dictionary<string, int>()); }
        }

        /// <summary>
        /// Any name is stored and later read back here, while Unity only sets parameters its
        /// controller defines.
        /// </summary>
        public void SetInteger(string name, int value) { Parameters[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            return Parameters.TryGetValue(name, out value) ? value : 0;
        }

        public void SetBool(string name, bool value) { Parameters[name] = value ? 1 : 0; }

        public bool GetBool(string name) { return GetInteger(name) != 0; }
    }
}
