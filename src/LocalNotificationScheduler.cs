/*
 * Schedules local reminders when the app pauses or quits, and clears pending ones at start and on
 * resume. With notifications on, it queues holiday and offline-gold reminders, one per hero still
 * recovering, and a free-upgrade reminder once the reset interval has passed on server time. A
 * reminder whose hour falls outside 9 to 21 is dropped. Server-time updates also reset a stored
 * free-upgrade time that lies after the current time.
 */
using UnityEngine;
using CalviNor;
using Evmevan;
using System;

public class LocalNotificationScheduler : MonoBehaviour
{

    void Start()
    {
        NotificationManager.Instance.ClearNotification(false);
    }

    void OnEnable()
    {
        InGameTimer.OnServerTimeUpdated += OnServerTimeUpdated;
    }

    void OnDisable()
    {
        InGameTimer.OnServerTimeUpdated -= OnServerTimeUpdated;
    }

    void OnServerTimeUpdated(int currentTime)
    {
        // -1 means no server time is known, so nothing changes.
        if (currentTime != -1 && currentTime < GameSave.FreeUpgradeTime)
        {
            GameSave.FreeUpgradeTime = -1;
        }
    }

    void OnApplicationQuit()
    {
        // Any exception is caught and only logged, so a failure while scheduling does not escape
        // the quit or pause handler.
        try
        {
            NotificationManager.Instance.ClearNotification(false);

            if (GameSave.NotificationOn)
            {
                AddLocalNotification();
                SetRecoveredHeroNotifications();

                int currentTime = InGameTimer.ServerTime;
                // The last reset time is saved before scheduling, so this reminder is added at
                // most once per FreeUpgradeResetInterval; an unknown server time of -1 skips it.
                if (currentTime != -1 && currentTime - GameSave.LastFreeUpgradeResetTime >= GameSetting.FreeUpgradeResetInterval)
                {
                    GameSave.LastFreeUpgradeResetTime = currentTime;

                    int freeUpgradeTime = DataCenter.Instance.TryGetFreeUpgradeTime();
                    if (freeUpgradeTime != -1)
                    {
                        ScheduleNotification(string.Empty, string.Format(Language.Get("txt_free_reward_upgrade", "Game"),
                            Language.Get("txt_artifact_upgrade"), Mathf.RoundToInt(GameSetting.FreeUpgradeDuration / 60f)), freeUpgradeTime);
                    }
                }
            }
            else
            {
                Debug.Log("notifications off");
            }
        }
        catch (Exception)
        {
            Debug.Log("Notifications: Requried object may destroy when call!");
        }
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Pausing schedules the same reminders as quitting, and resuming clears them.
            OnApplicationQuit();
        }
        else
        {
            NotificationManager.Instance.ClearNotification(false);
        }
    }

    string CalculateOBLocalNotification(int duration)
    {
        return DataCenter.Instance.CalculateOfflineBonus(duration).ToDecimalDisplay();
    }

    void ScheduleNotification(string title, string message, int timeInSeconds)
    {
        if (WillBeRestHours(timeInSeconds))
        {
            return;
        }

        DateTime fireTime = DateTime.Now.AddSeconds(timeInSeconds);
        NotificationManager.Instance.CreateNotification(title, message, fireTime, "default", 0);
    }

    void SetRecoveredHeroNotifications()
    {
        // Hero ids run from 1 to 20; a positive dead time is used as the delay in seconds,
        // truncated to int.
        for (int i = 1; i < 21; i++)
        {
            if (GameSave.GetHeroDeadTime(i) > 0f)
            {
                ScheduleNotification(string.Empty, string.Format(Language.Get("txt_local_notification_recovered", "Game"), 
                    Language.Get(DataCenter.HeroDataDic[i].Name)), (int)GameSave.GetHeroDeadTime(i));
            }
        }
    }

    /// <summary>
    /// Only the whole hours of the delay are added to the current hour, so minutes are ignored: at
    /// 20:50 a delay of 1 h 15 min gives hour 21 and is kept, though it fires at 22:05, while 8 h
    /// from 15:00 gives hour 23 and is dropped.
    /// </summary>
    bool WillBeRestHours(int timeInSeconds)
    {
        int hoursBeforeDelivered = timeInSeconds / 60 / 60;
        int currentHour = DateTime.Now.Hour;
        int deliveredHour = (currentHour + hoursBeforeDelivered) % 24;
        if (deliveredHour < 9 || deliveredHour > 21)
        {
            return true;
        }

        return false;
    }

    void AddLocalNotification()
    {
        if (PluginWrapper.Instance.HolidayActive)
        {
            string HolidayTitle = Language.Get("txt_half_price_title", "Game");
            string HolidayDescription = Language.Get("txt_half_price_desc", "Game");
            ScheduleNotification(HolidayTitle, HolidayDescription, 15 * 60);
        }

        string notificationTitle = Language.Get("txt_collect_gold", "Game");
        string notificationDescription = Language.Get("txt_offline_gold_notification_description", "Game");
        // Offline-gold reminders fire at 1 h 15 min, 8 h, 24 h and 48 h, and each is checked
        // against the rest hours separately.
        ScheduleNotification(notificationTitle, notificationDescription, 1 * 60 * 60 + 15 * 60);
        ScheduleNotification(notificationTitle, notificationDescription, 8 * 60 * 60);
        ScheduleNotification(notificationTitle, notificationDescription, 24 * 60 * 60);
        ScheduleNotification(notificationTitle, notificationDescription, 48 * 60 * 60);
    }
}
