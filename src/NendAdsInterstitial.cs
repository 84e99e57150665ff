using UnityEngine;
using UnityThreading;
using GoogleMobileAds.Api;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using NendUnityPlugin.Platform;
using NendUnityPlugin;

/// <summary>
/// Nend ads interstitial.
/// </summary>
public class NendAdsInterstitial : NendAdsMovieRewards {
	/// <summary>
	/// Nends the interstitial ads setup.
	/// </summary>
	protected void SetupNendInterstitialAds () {
	}
}
