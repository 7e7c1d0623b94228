using System;
using System.Collections.Generic;

/// <summary>
/// The device's local notifications that the game has scheduled. Nothing is delivered here: the
/// notifications are kept until cleared.
/// </summary>
public class NotificationManager
{
    private static NotificationManager instance;

    public static NotificationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NotificationManager();
            }
            return instance;
        }
    }

    private readonly List<LocalNotification> scheduled = new List<LocalNotification>();

    public IList<LocalNotification> Scheduled
    {
        get { return scheduled.AsReadOnly(); }
    }

    public void CreateNotification(string title, string message, DateTime fireTime, string channel, int badge)
    {
        scheduled.Add(new LocalNotification { Title = title, Message = message, FireTime = fireTime, Channel = channel, Badge = badge });
    }

    /// <summary>
    /// Cancels every scheduled notification; with clearBadge the app icon's badge number goes too,
    /// which nothing here shows.
    /// </summary>
    public void ClearNotification(bool clearBadge)
    {
        scheduled.Clear();
    }
}
