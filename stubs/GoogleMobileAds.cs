// Stand-in for the AdMob plug-in, not the ad network: an ad loads as soon as it is asked for, an interstitial
// or rewarded video "shows" by raising its events, a banner prints when it is shown or removed, and an interstitial
// when it is removed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender { Male }

	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		// no ad network here to target: the request carries nothing
		public class Builder
		{
			public Builder AddTestDevice(string device) => this;
			public Builder AddKeyword(string keyword) => this;
			public Builder SetGender(Gender gender) => this;
			public Builder SetBirthday(DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment(bool tag) => this;
			public Builder AddExtra(string key, string value) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		public event EventHandler<EventArgs> OnAdLoaded;
		/// <summary>
		/// No load fails here, so none of these ad classes raises OnAdFailedToLoad; the plug-in
		/// raises it when a request fails.
		/// </summary>
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		/// <summary>
		/// Size and position are ignored here; the plug-in lays the banner out by them.
		/// </summary>
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
		public void Show() => Debug.Log("Banner " + adUnitId + " shown");
		public void Destroy() => Debug.Log("Banner " + adUnitId + " removed");
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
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
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		public void Show()
		{
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
			Debug.Log("Interstitial " + adUnitId + " removed");
		}
	}

	public class RewardBasedVideoAd
	{
		bool loaded;
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		public void Show()
		{
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			// The reward here is always type "reward", amount 1; the plug-in passes the reward set
			// for the ad unit.
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
