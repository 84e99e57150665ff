// Stand-in for the Google Mobile Ads SDK (namespace GoogleMobileAds.Api; declaring it also gives the
// root namespace GoogleMobileAds its `using` needs). Loading succeeds (unless a test turns the
// fill off, StandIns.NoAdFillForTest); showing an ad raises the events of a view watched to the
// end; a banner only logs.
using System;
using UnityEngine;
using UnityStandIn;

namespace GoogleMobileAds.Api
{
	public class MobileAds
	{
		public static void Initialize(string appId)
		{
		}

		public static void SetiOSAppPauseOnBackground(bool pause)
		{
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		internal AdFailedToLoadEventArgs(string message)
		{
			Message = message;
		}

		public string Message { get; }
	}

	public class Reward : EventArgs
	{
	}

	/// <summary>A banner: it only logs.</summary>
	public class BannerView
	{
		private string adUnitId;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("Banner shown: " + adUnitId);
		}

		public void Hide()
		{
			Debug.Log("Banner hidden: " + adUnitId);
		}

		public void Destroy()
		{
			Debug.Log("Banner destroyed: " + adUnitId);
		}
	}

#pragma warning disable CS0067 // OnAdLeavingApplication: the viewer never leaves the app here.
	/// <summary>A full-screen ad: loads at once; Show opens it and closes it.</summary>
	public class InterstitialAd
	{
		private string adUnitId;
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = !StandIns.NoAdFillForTest;
			if (loaded)
			{
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}
			else
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs("No fill"));
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Debug.Log("Interstitial shown: " + adUnitId);
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			Debug.Log("Interstitial destroyed: " + adUnitId);
		}
	}
#pragma warning restore CS0067

	/// <summary>The one rewarded video: loads at once; Show rewards and closes.</summary>
	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd instance = new RewardBasedVideoAd();
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public static RewardBasedVideoAd Instance
		{
			get { return instance; }
		}

		/// <summary>A new app run starts with a new video and no handlers.</summary>
		internal static void Reset()
		{
			instance = new RewardBasedVideoAd();
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = !StandIns.NoAdFillForTest;
			if (loaded)
			{
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}
			else
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs("No fill"));
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Debug.Log("Rewarded video shown");
			loaded = false;
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
