// Stand-in for the Unity Ads SDK (legacy API): options for Advertisement.Show.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
