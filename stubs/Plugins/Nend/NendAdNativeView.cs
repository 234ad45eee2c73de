// Stand-in for the nend ad SDK: the native ad view, used only as an event argument type.
using UnityEngine;

namespace NendUnityPlugin.AD.Native
{
    /// <summary>Native ad view (no ad content).</summary>
    public class NendAdNativeView : MonoBehaviour
    {
    }
}
