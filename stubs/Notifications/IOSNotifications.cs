// Stand-in for iOS Native local notifications (ISN_LocalNotification, ISN_LocalNotificationsController,
// IOSNativeUtility, SA.Common.Pattern.Singleton): the device's notification service. Scheduled
// notifications are kept in the controller's Scheduled list (not fired), cancelling empties it; the
// badge number is kept; each call is printed.
using System;
using System.Collections.Generic;

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}

public class ISN_LocalNotification
{
    private static int lastId;

    public int Id { get; private set; }
    public DateTime FireDate { get; private set; }
    public string Message { get; private set; }

    public ISN_LocalNotification(DateTime time, string message, bool useSound = true)
    {
        Id = ++lastId;
        FireDate = time;
        Message = message;
    }

    /// <summary>
    /// Only adds the notification to the controller's Scheduled list; nothing is handed to iOS, so
    /// it never fires.
    /// </summary>
    public void Schedule()
    {
        SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>.Instance.Add(this);
    }
}

public class ISN_LocalNotificationsController
{
    public readonly List<ISN_LocalNotification> Scheduled = new List<ISN_LocalNotification>();

    internal void Add(ISN_LocalNotification notification)
    {
        Scheduled.Add(notification);
        UnityEngine.Debug.Log("[Notifications] iOS #" + notification.Id + " scheduled for " + notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + notification.Message);
    }

    public void CancelAllLocalNotifications()
    {
        UnityEngine.Debug.Log("[Notifications] iOS: " + Scheduled.Count + " cancelled");
        Scheduled.Clear();
    }
}

public static class IOSNativeUtility
{
    public static int ApplicationBadgesNumber { get; private set; }

    /// <summary>
    /// Only records and logs the count; the app icon's badge is not changed in this stub.
    /// </summary>
    public static void SetApplicationBagesNumber(int count)
    {
        ApplicationBadgesNumber = count;
        UnityEngine.Debug.Log("[Notifications] iOS badge number set to " + count);
    }
}
