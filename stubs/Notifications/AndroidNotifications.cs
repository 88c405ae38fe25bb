// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): the device's
// notification service. Scheduled notifications are kept in NotificationManager.Scheduled (not
// fired), CancelAll empties it; each call is printed.
using System;
using System.Collections.Generic;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Message
    }

    public class ScheduledNotification
    {
        public int Id;
        public string Title;
        public string Message;
        public TimeSpan Delay;
    }

    public static class NotificationManager
    {
        private static int lastId;

        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        /// <summary>
        /// Nothing is posted to the device here: the notification is only added to Scheduled and
        /// logged, and sound and smallIcon are ignored.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, bool sound, NotificationIcon smallIcon)
        {
            ScheduledNotification n = new ScheduledNotification
            {
                Id = ++lastId,
                Title = title,
                Message = message,
                Delay = delay
            };
            Scheduled.Add(n);
            UnityEngine.Debug.Log("[Notifications] Android #" + n.Id + " scheduled in " + delay + ": " + title + ": " + message);
            return n.Id;
        }

        public static void CancelAll()
        {
            UnityEngine.Debug.Log("[Notifications] Android: " + Scheduled.Count + " cancelled");
            Scheduled.Clear();
        }
    }
}
