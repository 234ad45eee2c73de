// Stand-in for the nend ad SDK: its debug logger, writing to Debug.Log.
using UnityEngine;

namespace NendUnityPlugin.Common
{
    public static class NendAdLogger
    {
        public static void D(string format, params object[] args) { Debug.Log(string.Format(format, args)); }
    }
}
