// Stand-in for UnityEngine.Advertisements.ShowOptions (Unity Ads plug-in): carries the callback that
// receives the ad's result.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
