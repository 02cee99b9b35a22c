/*
 * Wraps Android native plugins for ads, rating prompts, analytics and local notifications behind
 * static C# calls. Interstitial results arrive from the native side as method calls on
 * AdMobAndroidManager, which raises static events. AdMobUniversal subscribes to those events once
 * in Init, tracks whether an interstitial is loaded and raises its own public events. The rating,
 * analytics and notification wrappers forward their calls to Java classes through AndroidJavaClass
 * static calls. Init must run before the other analytics and notification calls, because those
 * wrappers only create their Java class there.
 */
using UnityEngine;
using System;
using Prime31;

public class AdMobAndroidManager : AbstractManager
{
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialDismissingScreenEvent;

	/// <summary>
	/// The string parameter is not used. Subscribers are only told that an interstitial arrived.
	/// </summary>
	public void interstitialReceivedAd(string empty)
	{
		if(interstitialReceivedAdEvent != null)
		{
			interstitialReceivedAdEvent();
		}
	}

	public void interstitialFailedToReceiveAd(string error)
	{
		if(interstitialFailedToReceiveAdEvent != null)
		{
			interstitialFailedToReceiveAdEvent(error);
		}
	}

	public void interstitialDismissingScreen(string empty)
	{
		if(interstitialDismissingScreenEvent != null)
		{
			interstitialDismissingScreenEvent();
		}
	}
}
/// <summary>
/// Call Init before requesting ads. Otherwise the native callbacks reach AdMobAndroidManager with
/// no handler subscribed, and isInterstitialLoaded never becomes true.
/// </summary>
public static class AdMobUniversal
{
	private static bool canShowInterstitial = false;
	private static bool isInterstitialLoaded = false;
	
	/// <summary>
	/// Guards ListenForEvents. A second subscription would raise every public event twice per
	/// native callback.
	/// </summary>
	private static bool initialized = false;
	
	public static event Action InterstitialReceivedEvent;
	public static event Action<string> InterstitialReceiveFailedEvent;
	public static event Action InterstitialClosedEvent;

	public static void Init(string publisherId)
	{
		if(!initialized)
		{
			ListenForEvents();
			AdMobAndroid.init(publisherId);
			initialized = true;
		}
	}
	
	public static void CreateBanner(string adUnitId, AdMobAdType bannerType, AdMobAdPos position)
	{
		AdMobAndroidAd bannerTypePlatformSpecific = AdTypeToPlatformSpecific(bannerType);
		AdMobAdPlacement positionPlatformSpecific = AdPosToPlatformSpecific(position);
		
		AdMobAndroid.createBanner(adUnitId, bannerTypePlatformSpecific, positionPlatformSpecific);
	}
	
	/// <summary>
	/// Chooses the tablet banner only if the diagonal is over 6 inches and the width exceeds 728
	/// pixels. For example, 1280x800 at 160 dpi gives 8 x 5 in, a diagonal of about 9.43, so
	/// Tablet728x90 is used. 1280x720 at 320 dpi gives about 4.59 in, so Phone320x50 is used.
	/// </summary>
	public static void CreateStandardBanner(string adUnitId, AdMobAdPos position)
	{
		AdMobAdType bannerType;
		
		if (GetScreenInchSize() > 6f && CanFitTabletBanner()) 
		{
			bannerType = AdMobAdType.Tablet728x90;
		}
		else 
		{
			bannerType = AdMobAdType.Phone320x50;
		}

		AdMobAndroidAd bannerTypePlatformSpecific = AdTypeToPlatformSpecific(bannerType);
		AdMobAdPlacement positionPlatformSpecific = AdPosToPlatformSpecific(position);
		
		AdMobAndroid.createBanner(adUnitId, bannerTypePlatformSpecific, positionPlatformSpecific);
	}
	
	public static void DestroyBanner()
	{
		AdMobAndroid.destroyBanner();
	}
	
	/// <summary>
	/// Clears the flag before the request so IsInterstitialReady reports false until the received
	/// callback fires. A failed request leaves the flag false.
	/// </summary>
	public static void RequestInterstitial(string adUnitId)
	{
		isInterstitialLoaded = false;
		AdMobAndroid.requestInterstital(adUnitId);
	}
	
	/// <summary>
	/// Reflects only the native callbacks. It is true between a received callback and the next
	/// close or new request.
	/// </summary>
	public static bool IsInterstitialReady()
	{
		return isInterstitialLoaded;
	}
	
	public static void ShowInterstitial()
	{
		AdMobAndroid.displayInterstital();
	}
	
	private static void ListenForEvents()
	{
		AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceived;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += InterstitialReceiveFailed;
		AdMobAndroidManager.interstitialDismissingScreenEvent += InterstitialClosed;
	}
	
	private static void InterstitialReceived()
	{
		Debug.Log("[AdMob] Interstitial received");

		isInterstitialLoaded = true;
		if(InterstitialReceivedEvent != null)
		{
			InterstitialReceivedEvent();
		}
	}
	
	private static void InterstitialReceiveFailed(string error)
	{
		Debug.Log("[AdMob] Interstitial receive failed: " + error);
		if(InterstitialReceiveFailedEvent != null)
		{
			InterstitialReceiveFailedEvent(error);
		}
	}
	
	private static void InterstitialClosed()
	{
		Debug.Log("[AdMob] Interstitial closed");
		// A shown interstitial is used up, so a new RequestInterstitial is needed before
		// IsInterstitialReady turns true again.
		isInterstitialLoaded = false;
		if(InterstitialClosedEvent != null)
		{
			InterstitialClosedEvent();
		}
	}
	
	/// <summary>
	/// Returns the screen diagonal in inches. A dpi of 0 means the device did not report it, so 170 is
	/// assumed to avoid dividing by zero. Example: 1920x1080 at 320 dpi gives 6 x 3.375 in, a diagonal
	/// of about 6.88.
	/// </summary>
	private static float GetScreenInchSize()
	{
		float dpi = Screen.dpi;
		if (Mathf.Approximately(dpi,0f))
		{
			dpi = 170f;
		}
	
		float height = Screen.height / dpi;
		float width = Screen.width / dpi;
		float diagonalInInches = Mathf.Sqrt(Mathf.Pow(height, 2) + Mathf.Pow(width, 2));
		Debug.Log("diagonalInInches = " + diagonalInInches);
	
		return diagonalInInches;
	}
	
	private static bool CanFitTabletBanner()
	{
		return Screen.width > 728;
	}

	/// <summary>
	/// A plain cast that depends on AdMobAdPos and AdMobAdPlacement sharing the values 0 to 6
	/// member for member.
	/// </summary>
	private static AdMobAdPlacement AdPosToPlatformSpecific(AdMobAdPos adPos)
	{
		return (AdMobAdPlacement)adPos;
	}
	
	private static AdMobAndroidAd AdTypeToPlatformSpecific(AdMobAdType adType)
	{
		switch(adType)
		{
		case AdMobAdType.Phone320x50:
			return AdMobAndroidAd.phone320x50;
		case AdMobAdType.Tablet300x250:
			return AdMobAndroidAd.tablet300x250;
		case AdMobAdType.Tablet468x60:
			return AdMobAndroidAd.tablet468x60;
		case AdMobAdType.Tablet728x90:
			return AdMobAndroidAd.tablet728x90;
		// Both smart banner orientations collapse to the single native smartBanner value 4.
		case AdMobAdType.SmartBannerPortrait:
			return AdMobAndroidAd.smartBanner;
		case AdMobAdType.SmartBannerLandscape:
			return AdMobAndroidAd.smartBanner;
		// Catches integers cast into AdMobAdType that match no named member.
		default:
			return AdMobAndroidAd.phone320x50;
		}
	}
}
public static class RatingAndroid
{
	static AndroidJavaClass pluginClass;
	
	/// <summary>
	/// Runs on first use of RatingAndroid, so the Java class is resolved before Show or
	/// SetCallbackName reaches it.
	/// </summary>
	static RatingAndroid()
	{
		pluginClass = new AndroidJavaClass("com.zemariamm.appirater.AppiraterBase");
	}
	
	public static bool Show()
	{
		// Returns whatever boolean the Java _show method gives back.
		return pluginClass.CallStatic<bool>("_show");
	}
	
	public static void SetCallbackName(string name)
	{
		pluginClass.CallStatic("_setCallbackName", name);
	}
}
public class GoogleAnalyticsManager : MonoBehaviour
{
	static AndroidJavaClass googleAnalytics;

	/// <summary>
	/// Each call creates a new AndroidJavaClass and replaces the previous reference before calling
	/// the Java init with the tracking ID.
	/// </summary>
	public static void Init(string trackingID)
	{
		googleAnalytics = new AndroidJavaClass("com.tb.googleanalytics.GAUnity");
		googleAnalytics.CallStatic("init", trackingID);

		Debug.Log("[GA Manager] Init GA called from Unity.");
	}
	
	public static void SetScreen(string screenName)
	{
		// A null reference means Init has not run. The call is dropped with a warning instead of
		// throwing.
		if(googleAnalytics == null)
		{
			Debug.LogWarning("WARNING ! You must call init first !");
			return;
		}

		googleAnalytics.CallStatic("setScreen", screenName);
		
		Debug.Log("[GA Manager] Set screen called from Unity.");
	}
	
	public static void SendEvent(string category, string action, string label, long val)
	{		
		if(googleAnalytics == null)
		{
			Debug.LogWarning("WARNING ! You must call init first !");
			return;
		}
		
		googleAnalytics.CallStatic("sendEvent", category, action, label, val);
		
		Debug.Log("[GA Manager] Send event called from Unity.");
	}
	
	public static void SendEventWithScreen(string screenName, string category, string action, string label, long val)
	{
		if(googleAnalytics == null)
		{
			Debug.LogWarning("WARNING ! You must call init first !");
			return;
		}
		
		googleAnalytics.CallStatic("sendEventWithScreen", screenName, category, action, label, val);
		
		Debug.Log("[GA Manager] Send event with screen called from Unity.");
	}
		
	public static void StartSession()
	{
		googleAnalytics.CallStatic("startSession");
		
		Debug.Log("[GA Manager] Start session called from Unity.");
	}
	
	public static void StopSession()
	{
		googleAnalytics.CallStatic("endSession");
		
		Debug.Log("[GA Manager] Stop session called from Unity.");
	}
}
public static class NotificationsAndroid
{	
	static AndroidJavaClass pluginClass;
	
	private static DateTime startTime;
	
	static NotificationsAndroid()
	{
		// Shifts the Unix epoch by the local UTC offset so that subtracting it from a local
		// DateTime yields Unix milliseconds. For example, at UTC+2 the result is 1970-01-01 02:00,
		// and local 1970-01-01 02:00 minus it gives 0. The offset is read once, when the class is
		// first used.
		startTime = new DateTime(1970, 1, 1).AddHours((DateTime.Now - DateTime.UtcNow).TotalHours);
	}
	
	/// <summary>
	/// Must run before any scheduling or clearing call, since pluginClass is only assigned here.
	/// </summary>
	public static void Init()
	{
		pluginClass = new AndroidJavaClass("com.tb.notification.NotificationUnityPlugin");
		
		pluginClass.CallStatic("_init");
		Debug.Log("Initing managed at: " + GetMillisFromDate(DateTime.Now));
	}
	
	public static void SetDefaultStrings()
	{
		pluginClass.CallStatic("_setDefaultStrings");
	}
	
	/// <summary>
	/// The fire time goes to Java as Unix milliseconds. millisToRepeat is passed through unchanged.
	/// </summary>
	public static void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat)
	{
		pluginClass.CallStatic("_scheduleRepeatingNotification", 
			id, 
			GetMillisFromDate(timeToFire), 
			millisToRepeat);
	}

	/// <summary>
	/// Same as the shorter overload but also passes the status, title and content strings to the
	/// Java side.
	/// </summary>
	public static void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content)
	{
		pluginClass.CallStatic("_scheduleRepeatingNotification", 
			id, 
			GetMillisFromDate(timeToFire), 
			millisToRepeat, 
			status, 
			title, 
			content);
	}

	public static void SetNotification(int id, DateTime timeToFire)
	{
		pluginClass.CallStatic("_scheduleNotification", 
			id, 
			GetMillisFromDate(timeToFire));
	}

	public static void SetNotification(int id, DateTime timeToFire, string status, string title, string content)
	{
		pluginClass.CallStatic("_scheduleNotification", 
			id, 
			GetMillisFromDate(timeToFire), 
			status, 
			title, 
			content);
	}

	public static void Clear(int id)
	{
		pluginClass.CallStatic("_clear", id);
	}
	
	/// <summary>
	/// Calls the same Java _clearAll method as ClearAll, but with an extra count argument ahead of
	/// the flag.
	/// </summary>
	public static void ClearFew(int count, bool clearExisting = true)
	{
		pluginClass.CallStatic("_clearAll", count, clearExisting);
	}
	
	public static void ClearAll(bool clearExisting = true)
	{
		pluginClass.CallStatic("_clearAll", clearExisting);
	}
	
	/// <summary>
	/// DateTime subtraction ignores Kind, so the result is correct only for local times. A date
	/// before startTime gives a negative value, and the cast truncates fractional milliseconds.
	/// </summary>
	private static long GetMillisFromDate(DateTime date)
	{
		return (long) (date - startTime).TotalMilliseconds;
	}
}
/// <summary>
/// Values must match AdMobAdPlacement member for member, because AdPosToPlatformSpecific converts
/// by cast.
/// </summary>
public enum AdMobAdPos
{
	TopLeft = 0,
	TopCenter = 1,
	TopRight = 2,
	Centered = 3,
	BottomLeft = 4,
	BottomCenter = 5,
	BottomRight = 6
}
public enum AdMobAdPlacement
{
	TopLeft = 0,
	TopCenter = 1,
	TopRight = 2,
	Centered = 3,
	BottomLeft = 4,
	BottomCenter = 5,
	BottomRight = 6
}
/// <summary>
/// Members 4 and 5 both map to the single AdMobAndroidAd value 4, so these values do not line up
/// one to one with AdMobAndroidAd.
/// </summary>
public enum AdMobAdType
{
	Phone320x50 = 0,
	Tablet300x250 = 1,
	Tablet468x60 = 2,
	Tablet728x90 = 3,
	SmartBannerPortrait = 4,
	SmartBannerLandscape = 5
}
public enum AdMobAndroidAd
{
	phone320x50		= 0,
	tablet300x250	= 1,
	tablet468x60	= 2,
	tablet728x90	= 3,
	smartBanner		= 4
}
