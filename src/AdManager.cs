/*
 * Schedules full-screen ads and a rating prompt from static counters. ShowEntry loads and shows
 * one interstitial at startup. After that, each write to adCounter also counts toward the rating
 * prompt, and the write that reaches zero requests an in-game ad and sets showNow. TryShowAd,
 * called at an end screen, then shows whichever of the rating prompt or the ad is due, and waits
 * for the load event when the ad is not ready yet. ChallengeModeManager clears canShowAd while a
 * challenge is played and sets it again when one ends.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
	const string publisherID = "pub-0000000000000000";
	const string entryAdID = "ca-app-pub-0000000000000000/0000000000";
	const string inGameAdID = "ca-app-pub-0000000000000000/0000000001";
	const string bannerID = "";
	
	/// <summary>
	/// Starts at 3, so with one decrement per restart or next challenge the first in-game ad is due
	/// on the third. After an ad the counter is set back to 2, so later ads fall due on every
	/// second decrement.
	/// </summary>
	static int _adCounter = 3;
	public static int adCounter
	{
		get { return _adCounter; }

		set
		{
			Debug.Log ("AdManager: adCounter set, value:" + value);
			_adCounter = value;
			// Every write, including the reset to 2 after an ad, advances the rating counter until
			// the player has rated.
			if (!rated && !ratedThisTime)
				raterCounter++;
			if (value == 0)
			{
				_adCounter = 1;
				AdMobUniversal.RequestInterstitial (inGameAdID);
				showNow = true;
			}
		}
	}

	public static bool showNow = false;
	public static int _raterCounter = 0;

	public static int raterCounter
	{
		get { return _raterCounter; }

		set
		{
			Debug.Log ("AdManager: raterCounterSet, value:" + value);
			_raterCounter = value;
			// Fires only on the exact value 2, so the prompt is raised once per run at most; rated
			// and ratedThisTime, loaded in showAdEntry, suppress it for players who already rated.
			if (value == 2 && !rated && !ratedThisTime)
				showRater = true;
		}
	}

	public static bool canShowAd = true;
	static bool showRater;
	public static bool entryShown = false;

	public static bool rated = false;
	public static bool ratedThisTime = false;

	static void TryRate()
	{
		Debug.Log ("AdManager: TryRate, rated:" + rated + ", thisTime:" + ratedThisTime);
		if (rated || ratedThisTime)
			return;
		RatingAndroid.SetCallbackName ("RaterCallback");
		RatingAndroid.Show();
	}

	public static void ShowEntry()
	{
		if (entryShown)
			return;
		entryShown = true;
		Debug.Log ("AdManager: ShowEntry");
		AdMobUniversal.Init (publisherID);
		// The handler is attached before the request so the received event cannot be missed;
		// showAdEntry detaches itself, so later in-game loads do not trigger it.
		AdMobUniversal.InterstitialReceivedEvent += showAdEntry;
		AdMobUniversal.RequestInterstitial (entryAdID);
	}

	static void showAdEntry()
	{
		Debug.Log ("AdManager: interstitial recieved");
		AdMobUniversal.InterstitialReceivedEvent -= showAdEntry;
		rated = !(SecurePrefs.GetInt ("zensazo.pool10.rater.rated", 0) == 0);
		ratedThisTime = rated;
		if (canShowAd)
			AdMobUniversal.ShowInterstitial ();
	}


	
	public static void TryShowAd()
	{
		Debug.Log ("AdManager: TryShowAd, can:" + canShowAd + ", now:" + showNow);
		// The rating prompt wins over the ad, and showNow stays set, so the due ad is offered on
		// the next call.
		if (showRater)
		{
			TryRate();
			showRater = false;
		} else 
		if (canShowAd && showNow)
		{
			if (AdMobUniversal.IsInterstitialReady ())
			{
				adCounter = 2;
				AdMobUniversal.ShowInterstitial ();
			} else
			{
				AdMobUniversal.InterstitialReceivedEvent += onShowAd;
				AdMobUniversal.InterstitialReceiveFailedEvent += onAdFailed;
				AdMobUniversal.RequestInterstitial (inGameAdID);
			}
			// Cleared in both branches, so a failed load is not retried until adCounter reaches
			// zero again.
			showNow = false;
		}
	}

	static void onAdFailed(string msg)
	{
		Debug.Log ("Interstitial failed: " + msg);
		AdMobUniversal.InterstitialReceivedEvent -= onShowAd;
		AdMobUniversal.InterstitialReceiveFailedEvent -= onAdFailed;
	}

	static void onShowAd()
	{
		Debug.Log ("onShowAd, can: " + canShowAd);
		// canShowAd is checked again because it may have been cleared while the ad was loading; in
		// that case the ad is dropped and adCounter is left as it was.
		if (canShowAd)
		{
			AdMobUniversal.ShowInterstitial ();
			adCounter = 2;
		}
		AdMobUniversal.InterstitialReceivedEvent -= onShowAd;
		AdMobUniversal.InterstitialReceiveFailedEvent -= onAdFailed;
	}

	public static void ShowBanner()
	{
		if (canShowAd)
			AdMobUniversal.CreateBanner (string.Empty, AdMobAdType.SmartBannerLandscape, AdMobAdPos.BottomCenter);
	}

	public static void HideBanner()
	{
		AdMobUniversal.DestroyBanner ();
	}
}
