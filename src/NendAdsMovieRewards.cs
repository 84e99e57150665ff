using UnityEngine;
using UnityThreading;
using GoogleMobileAds.Api;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using NendUnityPlugin.Platform;
using NendUnityPlugin;

/// <summary>
/// Nend ads movie rewards.
/// </summary>
public class NendAdsMovieRewards : FacebookAdsMovieRewards {
	/// <summary>
	/// Nends the movie rewards setup.
	/// </summary>
	protected void SetupNendRewardedVideo () {
	}
}
