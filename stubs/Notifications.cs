// Stand-in for the phone's notification service (Assets.SimpleAndroidNotifications): a scheduled
// notification is kept in a pending list and logged; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Message }

	public static class NotificationManager
	{
		public static readonly List<NotificationParams> Pending = new List<NotificationParams>();

		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			var n = new NotificationParams { Id = Pending.Count + 1, Delay = delay, Title = title, Message = message, Ticker = message, SmallIcon = smallIcon, SmallIconColor = smallIconColor };
			Pending.Add(n);
			Debug.Log("Notification in " + delay.TotalDays + " days: " + title + ": " + message);
			return n.Id;
		}

		public static void CancelAll()
		{
			Pending.Clear();
		}
	}
}
