/*
 * Shows AdMob banner, interstitial and rewarded video ads through the string-based Show/Hide
 * interface of AdsSystem. Start registers this component as the shared AdsSystem.Instance, creates
 * and loads all three ad kinds, and then applies the banner's start-up visibility. Banner and
 * interstitial requests respect Database.ADSEnabled, but rewarded video does not. Each rewarded
 * SDK event is passed on by method name to RewardedBehavior.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
public class AdmobAdsSystem : AdsSystem
{
	public string BannerUnitId = "none";
	public string InterstitialUnitId = "none";
	public string RewardedUnitId= "none";

	/// <summary>
	/// Component that receives rewarded-ad events. Each Rewarded* string below names the method
	/// Invoke calls on it for one event, and a null target drops all of them.
	/// </summary>
	public MonoBehaviour RewardedBehavior;
	public string RewardedLoaded;
	public string RewardedLoadFail;
	public string RewardedOpening;
	public string RewardedStarted;
	public string RewardedEvent;
	public string RewardedClosed;
	public string RewardedLeaving;

	public bool ShowBannerOnStart = true;
	private BannerView bannerView;
	private bool bannerLoaded;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewarded;

	void Start ()
	{
		// Set first so that calls made through AdsSystem.Instance are routed to this object.
		Instance = this;
		LoadBanner ();
		LoadInterstitial ();
		// InitializeRewarded must run before LoadRewarded, because it assigns the rewarded field
		// that LoadRewarded dereferences.
		InitializeRewarded ();
		LoadRewarded ();

		if (ShowBannerOnStart) 
			Show ("banner");
		else 
			Hide ("banner");
	}

	AdRequest GetRequest ()
	{
		return new AdRequest.Builder().Build();
	}

	/// <summary>
	/// Creates a smart-size banner docked at the bottom, clears bannerLoaded and starts a load. A
	/// failed load immediately requests another with a fresh AdRequest, so retries continue with no
	/// count limit or delay.
	/// </summary>
	private void LoadBanner() {
		bannerView = new BannerView (BannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		bannerLoaded = false;
		bannerView.LoadAd(GetRequest());

		bannerView.OnAdFailedToLoad += (sender,e) =>
		{
			bannerView.LoadAd(GetRequest());
		};

		bannerView.OnAdLoaded += (sender,e) =>
			{
				bannerLoaded = true;
			};
	}

	/// <summary>
	/// Replaces the interstitial field with a new ad object and starts loading it. showinterstitial
	/// calls this after every show, so the next ad is preloaded.
	/// </summary>
	void LoadInterstitial() {
		interstitial = new InterstitialAd (InterstitialUnitId);  

		interstitial.LoadAd (GetRequest ());
	}

	void LoadRewarded() {
		rewarded.LoadAd(GetRequest(), RewardedUnitId);
	}

	void InitializeRewarded()
	{
		// Each handler below passes an SDK event to RewardedBehavior through Invoke with zero
		// delay, so the named method is scheduled rather than called inside the SDK callback.
		rewarded = RewardBasedVideoAd.Instance;
		rewarded.OnAdLoaded += (sender,args) =>
			{
				if(RewardedBehavior != null) RewardedBehavior.Invoke(RewardedLoaded,0f);
			};

		rewarded.OnAdFailedToLoad += (sender,args) =>
			{
				if(RewardedBehavior != null) RewardedBehavior.Invoke(RewardedLoadFail,0f);
			};

		rewarded.OnAdOpening += (sender,args) =>
			{
				if(RewardedBehavior != null) RewardedBehavior.Invoke(RewardedOpening,0f);
			};

		rewarded.OnAdStarted += (sender,args) =>
			{
				if(RewardedBehavior != null) RewardedBehavior.Invoke(RewardedStarted,0f);
			};

		rewarded.OnAdRewarded += (sender,args) =>
			{
				if(RewardedBehavior != null) RewardedBehavior.Invoke(RewardedEvent,0f);
			};

		rewarded.OnAdClosed += (sender,args) =>
			{
				if(RewardedBehavior != null) RewardedBehavior.Invoke(RewardedClosed,0f);
			};

		rewarded.OnAdLeavingApplication += (sender,args) =>
			{
				if(RewardedBehavior != null) RewardedBehavior.Invoke(RewardedLeaving,0f);
			};
	}

	public override void Show (string type) {
		switch (type) {
		case "banner": 
			// With ads disabled, a banner request actively hides the banner instead of just
			// returning.
			if (!Database.Instance.ADSEnabled) {
				Hide ("banner");
				return;
			}
			bannerView.Show ();
			break;
		case "interstitial": 
			if (!Database.Instance.ADSEnabled) {
				return;
			}
			StartCoroutine (showinterstitial());
			break;
		// The coroutine shows the ad at once if one is already loaded, and otherwise waits; in
		// either case LoadRewarded is called right after it starts.
		case "rewarded":
			StartCoroutine (showrewarded ());
			LoadRewarded ();
			break;
		default: 
			Debug.Log ("#ADMOB : Show type not found: " + type); 
			break;
		}
	}


	/// <summary>
	/// Polls once per frame until the current interstitial reports loaded, with no timeout, then
	/// shows it and preloads a replacement.
	/// </summary>
	IEnumerator showinterstitial()
	{
		while(!interstitial.IsLoaded())
			yield return null;
		interstitial.Show ();
		LoadInterstitial ();
	}

	IEnumerator showrewarded()
	{
		while(!rewarded.IsLoaded())
			yield return null;
		rewarded.Show ();
	}

	/// <summary>
	/// Only the banner can be hidden: "interstitial" is accepted and does nothing, and "all" hides
	/// just the banner.
	/// </summary>
	public override void Hide (string type) {
		switch (type) {
		case "banner": 
			if (bannerView != null)
				bannerView.Hide ();
			break;
		case "interstitial": 
			break;
		case "all": 
			if (bannerView != null)
				bannerView.Hide ();
			break;
		default: 
			Debug.Log ("#ADMOB : Hide type not found: " + type); 
			break;
		}
	}

	/// <summary>
	/// Keeps the banner off screen while this component is inactive; OnDestroy then releases the
	/// native banner view.
	/// </summary>
	void OnDisable(){
		Hide ("all");
	}

	void OnDestroy(){
		if (bannerView != null)
			bannerView.Destroy ();
	}
}
