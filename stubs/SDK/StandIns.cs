// The SDK stand-ins' test switches and the state they keep in statics. An app start begins
// without them, so Engine.Reset clears them for each run in one process (a test run holds many).
namespace UnityStandIn
{
	public static class StandIns
	{
		/// <summary>
		/// Test-only switch, off by default: while it is on, the ad networks (Google Mobile Ads,
		/// Audience Network, Unity Ads) have no ad to give, so every load fails and none is ready.
		/// </summary>
		public static bool NoAdFillForTest;

		internal static void Reset()
		{
			NoAdFillForTest = false;
			UnityEngine.Purchasing.UnityPurchasing.AnswerPaidForTest = false;
			GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
		}
	}
}
