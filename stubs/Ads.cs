// Plain stand-ins for the four ad SDKs (Unity Ads, Google Mobile Ads, AdBuddiz, Chartboost); no network.
// Caching, loading or initialising makes an ad ready; showing one prints a line naming the network and raises
// its closed event. An AdMob interstitial is shown once per load; the others stay ready.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		internal static bool ready;
		public static bool isReady() => ready;
		/// <summary>
		/// Unity Ads becomes ready only once an ad has been fetched. Here Initialize ignores its
		/// arguments and makes it ready at once.
		/// </summary>
		public static void Initialize(string gameId, bool testMode) => ready = true;
		public static void Show() => Console.WriteLine("Unity Ads: interstitial shown");
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdSize { Banner }
	public enum AdPosition { Bottom }
	public enum Gender { Male }

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			/// <summary>
			/// The real builder keeps each setting for the request. These methods drop it, and
			/// Build returns an empty request.
			/// </summary>
			public Builder AddTestDevice(string id) => this;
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
		string unitId;
		public BannerView(string adUnitId, AdSize size, AdPosition position) => unitId = adUnitId;
		public void LoadAd(AdRequest request) => Console.WriteLine("AdMob: banner loaded " + unitId);
		public void Destroy() { }
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;
		public void Destroy() => loaded = false;
		public void Show()
		{
			loaded = false;
			Console.WriteLine("AdMob: interstitial shown");
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public static class Chartboost
	{
		internal static HashSet<CBLocation> cached = new HashSet<CBLocation>();
		public static Action<CBLocation> didDismissInterstitial, didCloseInterstitial;
		public static void cacheInterstitial(CBLocation location) => cached.Add(location);
		public static bool hasInterstitial(CBLocation location) => cached.Contains(location);
		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("Chartboost: interstitial shown");
			didCloseInterstitial?.Invoke(location);
		}
	}
}

public static class AdBuddizBinding
{
	public enum ABLogLevel { Info }
	internal static bool cached;
	public static void SetLogLevel(ABLogLevel level) { }
	public static void SetAndroidPublisherKey(string key) { }
	public static void CacheAds() => cached = true;
	public static bool IsReadyToShowAd() => cached;
	public static void ShowAd()
	{
		Console.WriteLine("AdBuddiz: interstitial shown");
		AdBuddizManager.didHideAd?.Invoke();
	}
}

public static class AdBuddizManager
{
	public static Action didHideAd;
}
