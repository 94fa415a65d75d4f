/*
 * A single ad object that survives scene loads registers itself for rewarded video, interstitial
 * and banner callbacks, turns auto caching off for each type and then requests loads by hand. The
 * public show methods display an ad when one is loaded, or otherwise request another load. The
 * callbacks load the next rewarded video or interstitial after one is shown, closed or finished. A
 * failed rewarded video load resets the pending coin update on DisconnectionProcess. The
 * interstitial callbacks set the static opened and closed flags.
 */
using UnityEngine;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdManager : MonoBehaviour, IBannerAdListener, IInterstitialAdListener, IRewardedVideoAdListener
{
	private const int InterstitialAd = 1;
	private const int BannerPosition = 16;

	public string appKey;
	private string showRewardedVideoText = "Show Rewarded Video";

	/// <summary>
	/// Set by the first Awake; later copies see it non-null and destroy themselves, so Init runs
	/// for only that first object.
	/// </summary>
	public static AdManager manager=null;

	void Awake ()
	{
		if (manager == null) {
			manager = this;

			DontDestroyOnLoad (gameObject);

			Init ();
		} else {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Each ad type goes through the same order: set callbacks, disable auto cache, initialize with
	/// appKey, then cache. With auto cache off, the explicit cache call is what starts the load, so
	/// appKey must be set in the inspector before Awake.
	/// </summary>
	void Init ()
	{
		Appodeal.setRewardedVideoCallbacks (this);
		// Auto cache is used for automatic load of ads in the background.
		// Disabling auto cache, ads are cached manually.
		Appodeal.setAutoCache (Appodeal.REWARDED_VIDEO, false);
		// Initialize plugin with app key and ad types we need.
		Appodeal.initialize (appKey, Appodeal.REWARDED_VIDEO);
		Appodeal.cache (Appodeal.REWARDED_VIDEO);

		//INTERSTITIAL
		Appodeal.setInterstitialCallbacks (this);
		// The InterstitialAd constant is passed where the ad type goes, in place of a named
		// Appodeal constant.
		Appodeal.setAutoCache (InterstitialAd, false);
		Appodeal.initialize (appKey, InterstitialAd);

		Appodeal.cache (InterstitialAd);

		//BANNER
		Appodeal.setBannerCallbacks (this);
		Appodeal.setAutoCache (Appodeal.BANNER, false);
		Appodeal.initialize (appKey, Appodeal.BANNER);

		Appodeal.cache (Appodeal.BANNER);
	}

	public void ShowVideo ()
	{
		if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO)) {
			Appodeal.show (Appodeal.REWARDED_VIDEO);
		} else {		
			Appodeal.cache (Appodeal.REWARDED_VIDEO);
		}
	}

	/// <summary>
	/// Requests a load, then checks one second later through Invoke. If the ad is not ready by
	/// then, nothing is shown, only another cache is requested, and the caller has to ask again.
	/// </summary>
	public void ShowInstertitialAds ()
	{
		Appodeal.cache (InterstitialAd);
		// Invoke finds the method by its string name, so renaming ShowAds stops this call without
		// a compile error.
		Invoke ("ShowAds", 1);
	}

	void ShowAds ()
	{
		if (Appodeal.isLoaded (InterstitialAd)) {
			Appodeal.show (InterstitialAd);
		} else {		
			Appodeal.cache (InterstitialAd);
		}
	}

	public void ShowBannerAds ()
	{
		if (Appodeal.isLoaded (Appodeal.BANNER)) {
			// Loading is checked with Appodeal.BANNER, but show receives BannerPosition.
			Appodeal.show (BannerPosition);
		} else {		
			Appodeal.cache (Appodeal.BANNER);
		}
	}

	#region Rewarded video callbacks


	public void onRewardedVideoLoaded ()
	{} 

	public void onRewardedVideoFailedToLoad ()
	{
		NGUIDebug.Log ("onRewardedVideoFailedToLoad");
		// Drops the pending coin grant, so a failed video load never adds coins.
		DisconnectionProcess.Instance.IsCoinUpdateRequest = false;
		DisconnectionProcess.Instance.amountTobeadded = 0;
	}

	public void onRewardedVideoShown ()
	{ 
		Appodeal.cache(Appodeal.REWARDED_VIDEO);
	}

	public void onRewardedVideoClosed ()
	{
		// rewarded video closed, call cache()
		Appodeal.cache(Appodeal.REWARDED_VIDEO);
	}

	/// <summary>
	/// The amount and name from the SDK are ignored here; this only loads the next video.
	/// </summary>
	public void onRewardedVideoFinished (int amount, string name)
	{
		// rewarded video finished
		Appodeal.cache(Appodeal.REWARDED_VIDEO);
	}

	#endregion


	#region interstitial callbacks

	public void onInterstitialLoaded ()
	{ }

	public void onInterstitialFailedToLoad ()
	{ }

	/// <summary>
	/// Set to true by the interstitial callbacks below and never cleared in this class.
	/// </summary>
	static public bool opened=false,closed=false;
	public void onInterstitialShown ()
	{
		Appodeal.cache(InterstitialAd);

		opened = true;
	}

	public void onInterstitialClosed ()
	{
		closed = true;
	}

	public void onInterstitialClicked ()
	{}

	#endregion


	#region banner callbacks

	public void onBannerLoaded ()
	{}

	public void onBannerFailedToLoad ()
	{}

	public void onBannerShown ()
	{}

	public void onBannerClicked ()
	{}

	#endregion
}
