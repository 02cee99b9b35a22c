/*
 * Schedules weekly repeating Android reminders at a fixed hour on four weekdays. Set clears
 * existing notifications, then registers each day's next occurrence under its own id, 0 to 3.
 */
using System;
using UnityEngine;

public static class Notifications
{
	private static readonly int targetHour;
	private static readonly string defaultTitle;
	private static readonly string defaultMessage;

	static Notifications()
	{
		targetHour = 17;
		defaultTitle = "One more Pool Game?";
		defaultMessage = "Billiard Table is waiting for You";
		NotificationsAndroid.Init();
	}

	public static void ClearAll()
	{
		NotificationsAndroid.ClearAll(true);
	}

	public static void Set()
	{
		Debug.Log("-----------------------> notif");
		ClearAll();
		CreateNotificationNextWeekday(DayOfWeek.Friday, targetHour, 0);
		CreateNotificationNextWeekday(DayOfWeek.Saturday, targetHour, 1);
		CreateNotificationNextWeekday(DayOfWeek.Sunday, targetHour, 2);
		CreateNotificationNextWeekday(DayOfWeek.Wednesday, targetHour, 3);
	}

	private static void CreateNotificationNextWeekday(DayOfWeek day, int hour, int id = 0)
	{
		DateTime dateTime = NearestDay(day, hour);
		// A first firing under 12 hours away, or already past, moves a week later; for example,
		// calling on Friday at 18:00 for Friday 17:00 gives -1 hours.
		if ((dateTime - DateTime.Now).TotalHours < 12.0)
		{
			dateTime = dateTime.AddDays(7.0);
		}
		CreateNotification(dateTime, defaultTitle, defaultMessage, id);
	}

	private static void CreateNotification(DateTime date, string title, string message, int id = 0)
	{
		// 604800000 milliseconds is seven days, so each reminder repeats weekly.
		NotificationsAndroid.SetRepeatingNotification(id, date, 604800000L, "Play now!", title, message);
	}

	private static DateTime NearestDay(DayOfWeek dayOfWeek, int hour)
	{
		DateTime now = DateTime.Now;
		// Adding 7 keeps the remainder non-negative; for example, Wednesday (3) from Friday (5)
		// gives 5 days.
		int daysAhead = (dayOfWeek - now.DayOfWeek + 7) % 7;
		DateTime dateTime = now.AddDays(daysAhead);
		return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, 0, 0, 0, dateTime.Kind);
	}
}
