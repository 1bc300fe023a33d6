// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads plug-in): "plays" an ad for a few
// seconds of the frame loop (unscaled time) and then reports its result through ShowOptions.resultCallback.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>Stand-in only: how long a video plays, in seconds of frame-loop (unscaled) time.</summary>
        public static float VideoSecondsForTest = 5f;

        /// <summary>Stand-in only: the result every following ad reports (a test sets Skipped or Failed).
        /// Finished and Skipped come after the video has played; Failed comes on the next frame.</summary>
        public static ShowResult ResultForTest = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> cb = showOptions != null ? showOptions.resultCallback : null;
            if (AdPlayer.Playing)
            {
                // Only one ad plays at a time; a second one fails at once.
                Debug.LogWarning("Advertisement: an ad is already showing, " + placementId + " fails");
                if (cb != null) cb(ShowResult.Failed);
                return;
            }
            ShowResult result = ResultForTest;
            AdPlayer.Play(result == ShowResult.Failed ? 0f : VideoSecondsForTest, result, cb);
        }
    }
}
