using System;

/// <summary>
/// A notification scheduled on the device: its texts, when it fires, its channel and badge number.
/// </summary>
public class LocalNotification
{
    public string Title;
    public string Message;
    public DateTime FireTime;
    public string Channel;
    public int Badge;
}
