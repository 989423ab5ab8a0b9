// Stand-in for the Google Mobile Ads service (GoogleMobileAds.Api): no network; every load succeeds at once,
// a banner shows once loaded, an ad shown is spent, and what is shown can be read. Showing a rewarded ad
// raises opening, started, rewarded and closed.
using System;
#pragma warning disable CS0067 // events that never fire here: loads never fail

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public enum AdSize { SmartBanner }

	public enum AdPosition { Bottom }

	public class BannerView {
		public static BannerView Last;
		public bool IsShowing;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad;
		public BannerView (string unitId, AdSize size, AdPosition position) { Last = this; }
		public void LoadAd (AdRequest request) {
			IsShowing = true;
			OnAdLoaded?.Invoke (this, EventArgs.Empty);
		}
		public void Show () { IsShowing = true; }
		public void Hide () { IsShowing = false; }
		public void Destroy () { IsShowing = false; }
	}

	public class InterstitialAd {
		public static int Shown;
		bool loaded;
		public InterstitialAd (string unitId) { }
		public void LoadAd (AdRequest request) { loaded = true; }
		public bool IsLoaded () { return loaded; }
		public void Show () {
			loaded = false;
			Shown++;
		}
	}

	public class RewardBasedVideoAd {
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd ();
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed, OnAdLeavingApplication;

		public void LoadAd (AdRequest request, string unitId) {
			loaded = true;
			OnAdLoaded?.Invoke (this, EventArgs.Empty);
		}

		public bool IsLoaded () { return loaded; }

		public void Show () {
			loaded = false;
			foreach (var e in new [] { OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed })
				e?.Invoke (this, EventArgs.Empty);
		}
	}
}
