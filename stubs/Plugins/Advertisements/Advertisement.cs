// Stand-in for the Unity Ads SDK (legacy API): ads are never supported or ready, and Show fails.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported => false;

        public static bool IsReady(string placementId) { return false; }

        /// <summary>Reports ShowResult.Failed through options.resultCallback.</summary>
        public static void Show(string placementId, ShowOptions options) { options.resultCallback(ShowResult.Failed); }
    }
}
