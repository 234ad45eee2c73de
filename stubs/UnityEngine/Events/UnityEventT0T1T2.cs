// Stand-in for the Unity engine: UnityEvent<T0,T1,T2> with runtime listeners.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1, T2>
    {
        UnityAction<T0, T1, T2> _Calls;

        public void AddListener(UnityAction<T0, T1, T2> call) { _Calls += call; }

        public void RemoveListener(UnityAction<T0, T1, T2> call) { _Calls -= call; }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { _Calls?.Invoke(arg0, arg1, arg2); }
    }
}
