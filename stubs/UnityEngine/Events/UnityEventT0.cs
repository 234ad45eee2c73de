// Stand-in for the Unity engine: UnityEvent<T0> with runtime listeners.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0>
    {
        UnityAction<T0> _Calls;

        public void AddListener(UnityAction<T0> call) { _Calls += call; }

        public void RemoveListener(UnityAction<T0> call) { _Calls -= call; }

        public void Invoke(T0 arg0) { _Calls?.Invoke(arg0); }
    }
}
