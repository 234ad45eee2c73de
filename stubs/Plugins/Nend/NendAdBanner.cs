// Stand-in for the nend ad SDK: the banner ad component (shows nothing, keeps its state).
using UnityEngine;

namespace NendUnityPlugin.AD
{
    /// <summary>Banner ad on the "NendAdBanner" object; only paused and hidden state.</summary>
    public class NendAdBanner : MonoBehaviour
    {
        public bool paused { get; private set; }
        public bool hidden { get; private set; }

        public void Pause() { paused = true; }
        public void Hide() { hidden = true; }
    }
}
