using UnityEngine;
using UnityThreading;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// GoogleAdsInterstitial の基盤クラス
/// </summary>
public class GoogleAdsInterstitial : GoogleAdsMovieRewards {
	/// <summary>
	/// The interstitial ad.
	/// </summary>
	private InterstitialAd interstitial;
		
	/// <summary>
	/// The is rewarded interstitial.
	/// </summary>
	private bool isRewardedInterstitial;

	/// <summary>
	/// GoogleAdsInterstitial setup.
	/// </summary>
	protected void SetupGoogleAdsInterstitial () {
		_SetupGoogleAdsInterstitial ();
	}

	/// <summary>
	/// GoogleAdsInterstitial play.
	/// </summary>
	protected void PlayGoogleAdsInterstitial() {
		Debug.Log ("--- PlayGoogleAdsInterstitial ---");
		// Reports Started before Show so the listener hears of the ad before it takes the screen;
		// a null interstitial here throws, so setup must have run first.
		if (this.interstitial.IsLoaded()) {
			Debug.Log ("--- Interstitial IsLoaded ---");
			CallDelegate( MovieAdsStatus.Started );
			this.interstitial.Show();
		}else{
			Debug.Log ("--- Interstitial Loaded Failed ---");
			CallDelegate( MovieAdsStatus.Failed );
		}
		Debug.Log ("--- End PlayGoogleAdsInterstitial ---");
	}

	/// <summary>
	/// GoogleAdsInterstitial play no callback.
	/// </summary>
	protected void PlayGoogleAdsInterstitialWithoutCallback() {
		// Same check as PlayGoogleAdsInterstitial, but no status is ever reported to
		// MovieAdsCallBack.
		Debug.Log ("--- PlayGoogleAdsInterstitial ---");
		if (this.interstitial.IsLoaded()) {
			Debug.Log ("--- Interstitial IsLoaded ---");
			this.interstitial.Show();
		}else{
			Debug.Log ("--- Interstitial Loaded Failed ---");
		}
	}

	/// <summary>
	/// IsReady_GoogleAdsInterstitial.
	/// </summary>
	/// <returns><c>true</c>, if GoogleAdsInterstitial was ised readyed, <c>false</c> otherwise.</returns>
	protected bool IsReady_GoogleAdsInterstitial() {
		// A null interstitial starts a setup and load, and still returns false because the new ad
		// cannot be loaded yet.
		if(this.interstitial == null ) {
			this._SetupGoogleAdsInterstitial();
			return false;
		}
		return this.interstitial.IsLoaded();
	}

	/// <summary>
	/// Loads the new interstitial ad.
	/// </summary>
	public void LoadNewInterstitialAd() {
		_SetupGoogleAdsInterstitial();
	}

	/// <summary>
	/// _s the setup GoogleAdsInterstitial.
	/// </summary>
	private void _SetupGoogleAdsInterstitial() {
		// The ad unit used below comes from the adUnitId property, not this local.
		string adUnitId = string.Empty;

		MobileAds.Initialize( mGoogleAds_Android_ApplicationId );
		RequestInterstitial();
	}

	#region GoogleAdMobInterstitialLogic
	/// <summary>
	/// Gets the ad unit identifier.
	/// </summary>
	/// <value>The ad unit identifier.</value>
	private string adUnitId {
		get { return this.mGoogle_InterstitialAd_Android_UnitId; }
	}

	/// <summary>
	/// Requests the interstitial. 
	/// </summary>
	private void RequestInterstitial() {
		// Each call makes a new InterstitialAd with its own handlers, because one instance is
		// shown only once and must be replaced. The one replaced is destroyed.
		if(this.interstitial != null) {
			this.interstitial.Destroy();
		}
		this.interstitial = new InterstitialAd(adUnitId);

		// Add Event Handlers
		this.interstitial.OnAdLoaded += HandleOnAdLoaded;
		this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		this.interstitial.OnAdOpening += HandleOnAdOpened;
		this.interstitial.OnAdClosed += HandleOnAdClosed;
		this.interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

		AdRequest request = new AdRequest.Builder().Build();
		this.interstitial.LoadAd(request);
	}

	/// <summary>
	/// Handles the on ad loaded.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleOnAdLoaded(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLoaded event received");
	}

	/// <summary>
	/// Handles the on ad failed to load.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		MonoBehaviour.print ("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	/// <summary>
	/// Handles the on ad closed.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleOnAdClosed(object sender, EventArgs args) {
		// Reloads first so the next ad is requested whether or not a Failed status follows.
		RequestInterstitial();
		// Closing without an open event first counts as Failed; the flag is cleared so the next
		// show starts fresh.
		if( isRewardedInterstitial == false ) {
			CallDelegate( MovieAdsStatus.Failed );
		}
		isRewardedInterstitial = false;
	}

	/// <summary>
	/// Handles the on ad opened.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void HandleOnAdOpened(object sender, EventArgs args) {
		// Opening the interstitial is what counts as Finished, so the reward is granted as soon as
		// the ad appears, not when it closes.
		isRewardedInterstitial = true;
		CallDelegate( MovieAdsStatus.Finished );
	}
	public void HandleOnAdLeavingApplication(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLeavingApplication event received");
	}
	#endregion
}
