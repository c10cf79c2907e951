// Stand-ins for the ad SDKs the scripts call: Chartboost interstitials, Melrovik banners
// (PelderixAdSdk), AlternateAdCall interstitials and the Unity Ads video script on the "UnityAds"
// object. No ads are fetched or shown; each call prints one line.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation ();
	}

	public static class Chartboost {
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation> ();

		public static bool hasInterstitial (CBLocation location) { return cached.Contains (location); }

		public static void cacheInterstitial (CBLocation location) {
			cached.Add (location);
			Console.WriteLine ("Chartboost: interstitial cached");
		}

		public static void showInterstitial (CBLocation location) {
			cached.Remove (location);
			Console.WriteLine ("Chartboost: interstitial shown");
		}
	}
}

namespace PelderixAdSdk {
	public static class MelrovikAds {
		public const int BannerTopLeftPosition = 0;

		public static void getBanner (string placement, int position, bool show) { Console.WriteLine ("Melrovik: banner " + placement); }

		public static void destroyBanners () { Console.WriteLine ("Melrovik: banners destroyed"); }
	}
}

public static class AlternateAdCall {
	public static void CallInterstitialAd (string placement) { Console.WriteLine ("AlternateAdCall: interstitial " + placement); }
}

public class UnityAdsVideo : UnityEngine.MonoBehaviour {
	void ShowUnityVideo () { print ("Unity Ads: video shown"); }
}
