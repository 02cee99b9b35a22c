/*
 * Tests for the game's ad, analytics, reminder and rating wrappers, which check the calls each one
 * writes to the shared host log; Logged counts the entries that match a text. The constructor
 * builds the menu, starts AdMob and then clears the log, so every test begins from a started
 * plugin and an empty log. Static state such as AdManager's flags outlives a single test, so tests
 * that depend on it set it first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PluginTests : HostTest
{
	/// <summary>
	/// Prefix of the logged Java bridge calls, used both to count them and to prove that none were
	/// made.
	/// </summary>
	const string Ad = "AndroidJavaClass ";

	public PluginTests()
	{
		Program.BuildMenu();
		AdMobUniversal.Init("pub-test");
		ClearLog();
	}

	[Fact]
	public void EntryAdShowsOncePerRunAndReadsTheRatedFlag()
	{
		// These statics carry over from other tests, so they are set here before the entry ad is
		// shown.
		AdManager.entryShown = false;
		AdManager.canShowAd = true;
		SecurePrefs.SetInt("zensazo.pool10.rater.rated", 1);
		AdManager.ShowEntry();
		AdManager.ShowEntry();

		// Two ShowEntry calls give one request and one display, so the second call does nothing.
		Assert.Equal(1, Logged("requestInterstital(ca-app-pub-0000000000000000/0000000000)"));
		Assert.Equal(1, Logged("displayInterstital()"));
		Assert.True(AdManager.rated && AdManager.ratedThisTime);
	}

	[Fact]
	public void CountdownQueuesTheRatingPromptBeforeTheAd()
	{
		// Earlier play may have left an ad awaited and a prompt queued: both are spent first.
		AdManager.canShowAd = true;
		AdMobUniversal.RequestInterstitial("unit");
		AdManager.showNow = false;
		AdManager.TryShowAd();
		AdManager.rated = AdManager.ratedThisTime = false;
		AdManager._raterCounter = 0;
		AdManager.adCounter = 1;
		ClearLog();

		// The decrement alone is expected to log the request, so changing adCounter has side
		// effects.
		AdManager.adCounter--;
		Assert.Equal(1, Logged("requestInterstital(ca-app-pub-0000000000000000/0000000001)"));
		// With the counter spent and no rating yet, the first try shows the rating prompt instead
		// of the ad. The second try displays the ad and resets the counter to 2.
		AdManager.TryShowAd();
		Assert.Equal(1, Logged("AppiraterBase._show()"));
		Assert.Equal(0, Logged("displayInterstital()"));
		AdManager.TryShowAd();
		Assert.Equal(1, Logged("displayInterstital()"));
		Assert.Equal(2, AdManager.adCounter);

		AdManager.ShowBanner();
		AdManager.HideBanner();
		// An empty unit id and smartBanner are what ShowBanner passes.
		Assert.Equal(1, Logged("createBanner(, smartBanner, BottomCenter)"));
		Assert.Equal(1, Logged("destroyBanner()"));

		// With the plugin's manager away, a request stays pending until it fails; the next ad is then
		// shown once.
		GameObject manager = GameObject.Find("AdMobAndroidManager");
		manager.SetActive(false);
		AdManager.showNow = true;
		AdManager.TryShowAd();
		manager.SetActive(true);
		// This stands in for the plugin's failure callback and ends the pending request. The count
		// of 2 then includes the display from earlier in this test.
		manager.SendMessage("interstitialFailedToReceiveAd", "no fill");
		AdManager.showNow = true;
		AdManager.TryShowAd();
		Assert.Equal(2, Logged("displayInterstital()"));
	}

	[Fact]
	public void AdMobInitsOnceAndPassesCalls()
	{
		int received = 0;
		Action count = () => received++;
		AdMobUniversal.InterstitialReceivedEvent += count;
		AdMobUniversal.Init("pub-test");
		AdMobUniversal.RequestInterstitial("unit");
		AdMobUniversal.InterstitialReceivedEvent -= count;
		AdMobUniversal.CreateBanner("banner", AdMobAdType.Tablet468x60, AdMobAdPos.TopLeft);
		AdMobUniversal.DestroyBanner();

		Assert.Equal(1, received);
		// The constructor already started AdMob, so this second Init logs nothing.
		Assert.Equal(0, Logged("AdMobAndroid.init"));
		Assert.Equal(1, Logged("createBanner(banner, tablet468x60, TopLeft)"));
		Assert.Equal(1, Logged("destroyBanner()"));
	}

	[Fact]
	public void InterstitialIsReadyOnlyBetweenReceivedAndClosed()
	{
		string failure = null;
		Action<string> failed = error => failure = error;
		AdMobUniversal.InterstitialReceiveFailedEvent += failed;
		AdMobUniversal.RequestInterstitial("");
		AdMobUniversal.InterstitialReceiveFailedEvent -= failed;
		Assert.False(AdMobUniversal.IsInterstitialReady());
		// An empty unit id raises the failure event at once with this message.
		Assert.Equal("no ad unit id", failure);

		AdMobUniversal.RequestInterstitial("unit");
		Assert.True(AdMobUniversal.IsInterstitialReady());
		AdMobUniversal.ShowInterstitial();
		Assert.False(AdMobUniversal.IsInterstitialReady());
	}

	[Theory]
	[InlineData(1920, 1080, 320, "tablet728x90")]
	[InlineData(1600, 960, 320, "phone320x50")]
	[InlineData(728, 1200, 100, "phone320x50")]
	public void StandardBannerIsTabletOnlyWhenLargeAndWide(int width, int height, float dpi, string banner)
	{
		// At 320 dpi, 1920x1080 is 6 by about 3.4 inches and gets the tablet banner, while
		// 1600x960 is 5 by 3 inches and gets the phone banner. At 100 dpi, 728x1200 is taller than
		// it is wide and also gets the phone banner.
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
		AdMobUniversal.CreateStandardBanner("unit", AdMobAdPos.BottomCenter);
		// Screen is static, so dpi is reset to keep later tests unaffected.
		Screen.dpi = 0;
		Assert.Equal(1, Logged("createBanner(unit, " + banner + ", BottomCenter)"));
	}

	[Fact]
	public void WeeklyRemindersAreSetAtFivePmAtLeastTwelveHoursAhead()
	{
		Notifications.Set();
		string[] lines = log.ToString().Split('\n');
		int cleared = Array.FindIndex(lines, l => l.Contains("NotificationUnityPlugin._clearAll(True)"));
		string[] scheduled = lines.Where(l => l.Contains("NotificationUnityPlugin._scheduleRepeatingNotification(")).ToArray();

		// The clear must come before the first schedule, or old reminders would stack up.
		Assert.InRange(cleared, 0, Array.FindIndex(lines, l => l.Contains("_scheduleRepeating")));
		Assert.Equal(new[] { DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Wednesday }, scheduled.Select(l => Fire(l).DayOfWeek));
		foreach (string line in scheduled)
		{
			Assert.Equal(17, Fire(line).Hour);
			Assert.InRange((Fire(line) - DateTime.Now).TotalHours, 12, 7 * 24 + 12);
			// 604800000 ms is a repeat interval of seven days.
			Assert.Contains(", 604800000, Play now!, One more Pool Game?", line);
		}
	}

	static DateTime Fire(string line)
	{
		// Splitting on both '(' and ',' puts the second argument, the fire time in Unix
		// milliseconds, at index 2. long.Parse accepts its leading space.
		return DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(line.Split('(', ',')[2])).LocalDateTime;
	}

	[Fact]
	public void AnalyticsWarnsBeforeInitThenPassesCalls()
	{
		GoogleAnalyticsManager.SetScreen("Menu");
		GoogleAnalyticsManager.SendEvent("game", "start", "set", 1);
		GoogleAnalyticsManager.SendEventWithScreen("Menu", "game", "start", "set", 1);
		// Before Init, each of the three calls logs a warning and reaches no Java class.
		Assert.Equal(3, Logged("WARNING ! You must call init first !"));
		Assert.Equal(0, Logged(Ad));

		GoogleAnalyticsManager.Init("UA-1");
		GoogleAnalyticsManager.StartSession();
		GoogleAnalyticsManager.SetScreen("Menu");
		GoogleAnalyticsManager.SendEvent("game", "start", "set", 1);
		GoogleAnalyticsManager.SendEventWithScreen("Menu", "game", "start", "set", 1);
		GoogleAnalyticsManager.StopSession();
		foreach (string call in new[] { "init(UA-1)", "startSession()", "setScreen(Menu)", "sendEvent(game, start, set, 1)", "sendEventWithScreen(Menu, game, start, set, 1)", "endSession()" })
			Assert.Equal(1, Logged(Ad + "com.tb.googleanalytics.GAUnity." + call));
	}

	[Fact]
	public void RatingDialogCallsThePlugin()
	{
		RatingAndroid.SetCallbackName("Rater");
		// Show returns false here even though the plugin's _show call is still made.
		Assert.False(RatingAndroid.Show());
		Assert.Equal(1, Logged(Ad + "com.zemariamm.appirater.AppiraterBase._setCallbackName(Rater)"));
		Assert.Equal(1, Logged(Ad + "com.zemariamm.appirater.AppiraterBase._show()"));
	}
}
