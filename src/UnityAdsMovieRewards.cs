/*
 * Plays the rewardedVideo placement through the Unity Ads API and turns its show result into a
 * MovieAdsStatus for listeners. SetupUnityAds must run before PlayUnityAds, since it builds the
 * options that carry the result callback.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Advertisements;

public class UnityAdsMovieRewards : GoogleAdsInterstitial
{
    ShowOptions UnityOptions;

    protected void SetupUnityAds()
    {
        this._SetupUnityAds();
    }

    protected void PlayUnityAds()
    {
        this.CallDelegate(MovieAdsStatus.Started);
        // Started is reported before the ad shows; the end arrives later through
        // HandleUnityAdsShowResult.
        Advertisement.Show("rewardedVideo", this.UnityOptions);
    }

    protected bool IsReady_UnityAds()
    {
        Debug.Log("--- IsReady_UnityAds 1 ---");
        return Advertisement.IsReady();
    }

    private void HandleUnityAdsShowResult(ShowResult result)
    {
        // Only a finished video reports Finished; a skip counts as Failed.
        if (result == ShowResult.Finished)
        {
            this.CallDelegate(MovieAdsStatus.Finished);
        }
        else if (result == ShowResult.Skipped)
        {
            this.CallDelegate(MovieAdsStatus.Failed);
        }
        else if (result == ShowResult.Failed)
        {
            this.CallDelegate(MovieAdsStatus.Failed);
        }
    }

    private void _SetupUnityAds()
    {
        this.UnityOptions = new ShowOptions { resultCallback = this.HandleUnityAdsShowResult };
    }
}
