/*
 * Shows a rewarded video ad for a placement ID supplied by the base class and reports its progress
 * through CallDelegate. Setup creates the ad, attaches the callbacks and starts a load. It must
 * run before Play or IsReady, since both call into the ad object. When the ad closes, the close
 * callback reports Finished, disposes the ad and runs setup again, so a fresh ad is always loading
 * for the next play.
 */
using AudienceNetwork;
using UnityEngine;

public class FacebookAdsMovieRewards : TelvovoAdsBase {

	private RewardedVideoAd rewardedVideoAd;
	private bool isLoaded;
	/// <summary>
	/// Cleared on each successful load and set by the close callback. The activity-destroyed
	/// callback reads it to tell an abandoned view from a finished one.
	/// </summary>
	private bool didClose;

	/// <summary>
	/// セットアップリワードムービー
	/// </summary>
	public void SetupFacebookAdsMovieRewards()
	{
		this._SetupFacebookAdsMovieRewards();
	}

	/// <summary>
	/// リワードムービー再生
	/// </summary>
	public void PlayFacebookAdsMovieRewards() {
		// Started is reported before Show is called. An invalid or unloaded ad reports Failed
		// instead and shows nothing.
		if (this.rewardedVideoAd.IsValid ()) {
			Debug.Log ("--- Valid ---");
			this.CallDelegate(MovieAdsStatus.Started);		
			this.rewardedVideoAd.Show();
		}else{
			Debug.Log ("--- Not Valid ---");
			this.CallDelegate(MovieAdsStatus.Failed);		
		}

	}

	/// <summary>
	/// Isvalid
	/// </summary>
	/// <returns><c>true</c>, if valid was ised, <c>false</c> otherwise.</returns>
	public bool IsReady_FacebookAdsMovieRewards() {
		return this.rewardedVideoAd.IsValid();
	}

	/// <summary>
	/// リワードムービーセットアップ
	/// </summary>
	private void _SetupFacebookAdsMovieRewards()
	{

		// Each call replaces the field with a new ad object. The close callback disposes the old
		// one first.
		this.rewardedVideoAd = new RewardedVideoAd(this.mFacebookRewardAds_Android_placementID);
		this.rewardedVideoAd.Register(this.gameObject);
		Debug.Log ("--- xxxxx ---");
		// Set delegates to get notified on changes or when the user interacts with the ad.
		this.rewardedVideoAd.RewardedVideoAdDidLoad = (delegate () {
			Debug.Log ("--- Facebook RewardedVideoAdDidLoad ---");
			this.isLoaded = true;
			this.didClose = false;
		});
		this.rewardedVideoAd.RewardedVideoAdDidFailWithError = (delegate (string error) {
			Debug.Log ("--- Facebook RewardedVideoAdDidFailWithError ::: " + error);
		});
		this.rewardedVideoAd.RewardedVideoAdWillLogImpression = (delegate () {
			Debug.Log ("--- Facebook RewardedVideo ad logged impression.");
		});
		this.rewardedVideoAd.RewardedVideoAdDidClick = (delegate () {
			Debug.Log ("--- Facebook RewardedVideo ad clicked.");
		});

		// The order matters: Finished is reported, the spent ad is disposed, and then setup builds
		// and loads the next one.
		this.rewardedVideoAd.RewardedVideoAdDidClose = (delegate () {
			Debug.Log ("--- Facebook Rewarded video ad did close.");
			this.didClose = true;
			this.CallDelegate(MovieAdsStatus.Finished);		

			if (this.rewardedVideoAd != null) {
				this.rewardedVideoAd.Dispose();
			}
			//再読み込み
			this._SetupFacebookAdsMovieRewards();
		});
		this.rewardedVideoAd.rewardedVideoAdActivityDestroyed = (delegate {
			// Reports Failed only if no close has happened since the last load.
			if (!didClose) {
				Debug.Log ("Rewarded video activity destroyed without being closed first.");
				Debug.Log ("Game should resume. User should not get a reward.");
				this.CallDelegate(MovieAdsStatus.Failed);		
			}
		});

		//Facebook Rewardsを読込する
		this.rewardedVideoAd.LoadAd();
	}


	void OnDestroy() {

		// The null check covers a component that is destroyed before setup ran.
		if (this.rewardedVideoAd != null) {
			this.rewardedVideoAd.Dispose();
		}
		Debug.Log("RewardedVideoAdTest was destroyed!");
	}
}
