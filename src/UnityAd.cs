/*
 * Shows rewarded video ads through the Unity Ads API. It exposes the most recently awakened
 * instance statically. The stored callback runs only when the video finishes. A skipped or failed
 * video is only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAd : MonoBehaviour {
    public static UnityAd Ins;

    private System.Action vidFinishAct;

    void Awake()
    {
        Ins = GetComponent<UnityAd>();
    }

    // Implement a function for showing a rewarded video ad:
    public void ShowRewardedVideo ( System.Action vidFinishAct)
    {
        var options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        // Only one callback is held at a time, so a second call before the result arrives replaces
        // the first.
        this.vidFinishAct = vidFinishAct;
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult (ShowResult result)
    {
        // The callback may be null; the reward action then does nothing.
        if (result == ShowResult.Finished) {
            Debug.Log("Video completed - Offer a reward to the player");
            if(vidFinishAct != null)
            {
                vidFinishAct();
            }
            // Reward player!
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
