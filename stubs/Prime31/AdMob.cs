// Stand-in for the Prime31 AdMob plugin and the AdMob ad network behind it: no ads are served here.
// Calls are logged, and an interstitial request is answered at once through the manager object, as the
// plugin's native side would answer it.
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
	}

	public static class AdMobAndroid
	{
		public static void init(string publisherId)
		{
			Debug.Log("AdMobAndroid.init(" + publisherId + ")");
		}

		public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
		{
			Debug.Log("AdMobAndroid.createBanner(" + adUnitId + ", " + type + ", " + placement + ")");
		}

		public static void destroyBanner()
		{
			Debug.Log("AdMobAndroid.destroyBanner()");
		}

		/// <summary>
		/// An empty ad unit id fails; any other is filled.
		/// </summary>
		public static void requestInterstital(string adUnitId)
		{
			Debug.Log("AdMobAndroid.requestInterstital(" + adUnitId + ")");
			if (adUnitId == "")
				Send("interstitialFailedToReceiveAd", "no ad unit id");
			else
				Send("interstitialReceivedAd", "");
		}

		public static void displayInterstital()
		{
			Debug.Log("AdMobAndroid.displayInterstital(): the ad is shown and closed");
			Send("interstitialDismissingScreen", "");
		}

		static void Send(string message, string value)
		{
			GameObject manager = GameObject.Find("AdMobAndroidManager");
			if (manager)
				manager.SendMessage(message, value);
			else
				Debug.LogError("SendMessage: object AdMobAndroidManager not found!");
		}
	}
}
