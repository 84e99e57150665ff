// Stand-in for the Audience Network SDK (namespace AudienceNetwork): a rewarded video that loads at
// once (unless a test turns the fill off, StandIns.NoAdFillForTest) and, when shown, is watched to
// the end and closed.
using System;
using UnityEngine;
using UnityStandIn;

namespace AudienceNetwork
{
	public sealed class RewardedVideoAd
	{
		private string placementId;
		private bool loaded;

		public Action RewardedVideoAdDidLoad { get; set; }
		public Action<string> RewardedVideoAdDidFailWithError { get; set; }
		public Action RewardedVideoAdWillLogImpression { get; set; }
		public Action RewardedVideoAdDidClick { get; set; }
		public Action RewardedVideoAdDidClose { get; set; }
		public Action rewardedVideoAdActivityDestroyed;

		public RewardedVideoAd(string placementId)
		{
			this.placementId = placementId;
		}

		public void Register(GameObject gameObject)
		{
		}

		public void LoadAd()
		{
			loaded = !StandIns.NoAdFillForTest;
			if (loaded)
			{
				RewardedVideoAdDidLoad?.Invoke();
			}
			else
			{
				RewardedVideoAdDidFailWithError?.Invoke("No fill");
			}
		}

		public bool IsValid()
		{
			return loaded;
		}

		/// <summary>Shows the video: its impression, then its close.</summary>
		public void Show()
		{
			Debug.Log("Rewarded video shown: " + placementId);
			loaded = false;
			RewardedVideoAdWillLogImpression?.Invoke();
			RewardedVideoAdDidClose?.Invoke();
		}

		public void Dispose()
		{
			loaded = false;
		}
	}
}
