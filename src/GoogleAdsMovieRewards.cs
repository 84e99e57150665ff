using UnityThreading;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// GoogleAds movie rewards.
/// </summary>
public class GoogleAdsMovieRewards : NendAdsInterstitial {
	/// <summary>
	/// The rewarded video ad.
	/// </summary>
	private RewardBasedVideoAd rewardBasedVideo;
		
	/// <summary>
	/// The is rewarded video ad.
	/// </summary>
	private bool isRewardedVideoAd;
	/// <summary>
	/// Is failde to Load
	/// </summary>
	private bool isFailedToLoad = true;

	/// <summary>
	/// GoogleAdsMovieRewards setup.
	/// </summary>
	protected void SetupGoogleAdsMovieRewards () {
		_SetupGoogleAdsMovieRewards ();
	}

	/// <summary>
	/// GoogleAdsMovieRewards play.
	/// </summary>
	protected void PlayGoogleAdsMovieRewards() {
		
		// Started is reported before Show; a null video (setup not run) throws here.
		if (this.rewardBasedVideo.IsLoaded()) {
			CallDelegate( MovieAdsStatus.Started );
			this.rewardBasedVideo.Show();
		} else {
			CallDelegate( MovieAdsStatus.Failed );
		}
	}

	/// <summary>
	/// IsReady_GoogleAdsMovieRewards.
	/// </summary>
	/// <returns><c>true</c>, if GoogleAdsMovieRewards was ised readyed, <c>false</c> otherwise.</returns>
	protected bool IsReady_GoogleAdsMovieRewards() {
		// False until setup has run and a video has finished loading.
		return ( this.rewardBasedVideo != null && this.rewardBasedVideo.IsLoaded() );
	}

	/// <summary>
	/// GoogleAdsMovieRewards setup.
	/// </summary>
	private void _SetupGoogleAdsMovieRewards () {
		string adUnitId = string.Empty;

		// RewardBasedVideoAd is a singleton, so calling setup more than once adds the handlers
		// again and each event then fires the delegate more than once.
		MobileAds.Initialize( mGoogleAds_Android_ApplicationId );

		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
		this.rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		RequestRewardBasedVideo();
	}

	#region GoogleAdMobLogic
	/// <summary>
	/// Gets the ad unit identifier.
	/// </summary>
	/// <value>The ad unit identifier.</value>
	private string adUnitId {
		get{ return this.mGoogleAds_Android_UnitId; }
	}

	/// <summary>
	/// Requests the reward based video.
	/// </summary>
	private void RequestRewardBasedVideo()
	{
		AdRequest request = new AdRequest.Builder().Build();
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}

	/// <summary>
	/// Forces the load ad.
	/// </summary>
	public void ForceLoadAd() {
		// Starts with true, so before any load result a call requests a video; after a successful
		// load it does nothing.
		if (isFailedToLoad) {
			RequestRewardBasedVideo ();
		}
	}
	/// <summary>
	/// Handles the reward based video loaded.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		isFailedToLoad = false;
	}

	/// <summary>
	/// Handles the reward based video fail to load.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// Lets ForceLoadAd retry the request later.
		isFailedToLoad = true;
	}

	/// <summary>
	/// Handles the reward based video closed.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// Requests the next video first, so one is loading whatever status is reported.
		RequestRewardBasedVideo();

		// A close with no reward event before it is reported as Failed; the flag is cleared for
		// the next video.
		if( isRewardedVideoAd == false ) {
			CallDelegate( MovieAdsStatus.Failed );
		}
		isRewardedVideoAd = false;
	}

	/// <summary>
	/// Handles the rewadrd based video rewarded.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Finished is sent on reward, before the close, so a rewarded view gives Finished and no
		// Failed.
		isRewardedVideoAd = true;
		CallDelegate( MovieAdsStatus.Finished );
	}
	#endregion
}
