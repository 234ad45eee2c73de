/*
 * Serializable UnityEvent types that carry a NendAdNativeView, with an added int and string for
 * load failures.
 */
using UnityEngine;
using UnityEngine.Events;

namespace NendUnityPlugin.AD.Native.Events
{
    [System.Serializable]
    public class NativeAdViewEvent : UnityEvent<NendAdNativeView>
    {
    }

    [System.Serializable]
    public class NativeAdViewFailedToLoadEvent : UnityEvent<NendAdNativeView, int, string>
    {
    }
}
