// Stand-in for the Unity Ads SDK (legacy API): how a shown ad ended.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
