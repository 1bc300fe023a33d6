// Stand-in for the Unity Ads plug-in's video player (Unity Ads plug-in): a hidden DontDestroyOnLoad
// MonoBehaviour that counts the playing ad down on the frame loop and then calls its result callback.
using System;

namespace UnityEngine.Advertisements
{
    internal class AdPlayer : MonoBehaviour
    {
        static AdPlayer instance;
        float remaining;
        bool playing;
        ShowResult result;
        Action<ShowResult> callback;

        internal static bool Playing { get { return instance != null && instance.playing; } }

        internal static void Play(float seconds, ShowResult result, Action<ShowResult> callback)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("~AdPlayer");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdPlayer>();
            }
            instance.remaining = seconds;
            instance.result = result;
            instance.callback = callback;
            instance.playing = true;
        }

        void Update()
        {
            if (!playing) return;
            remaining -= Time.unscaledDeltaTime;
            if (remaining > 0f) return;
            playing = false;
            Action<ShowResult> cb = callback;
            callback = null;
            if (cb != null) cb(result);
        }
    }
}
