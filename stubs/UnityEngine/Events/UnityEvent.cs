// Stand-in for the Unity engine: UnityEvent with runtime listeners.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        UnityAction _Calls;

        public void AddListener(UnityAction call) { _Calls += call; }

        public void Invoke() { _Calls?.Invoke(); }
    }
}
