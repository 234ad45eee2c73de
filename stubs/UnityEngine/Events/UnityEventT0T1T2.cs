// Stand-in for the Unity engine: UnityEvent<T0,T1,T2>, only as the base of the nend plug-in's event classes.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1, T2>
    {
    }
}
