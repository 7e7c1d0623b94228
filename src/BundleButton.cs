/*
 * Counts down to the date in GameSave.EasterEventEndDate and deactivates the button when that
 * first countdown ends. When PluginWrapper reports new event data and the date is not empty, the
 * timer restarts in the "countdown" format. That restart passes no completion callback, so its
 * expiry no longer hides the button. Clicking opens the bundle notification popup.
 */
using System;
using System.Collections;
using UnityEngine;
using CalviNor;

public class BundleButton : MonoBehaviour
{
    [SerializeField]
    private CountDownTMPro timerText;

    private DateTime targetDate;

    private void OnEnable()
    {
        PluginWrapper.OnEventDateReceived += OnEventDateReceived;
    }

    private void OnDisable()
    {
        PluginWrapper.OnEventDateReceived -= OnEventDateReceived;
    }

    private void Start()
    {
        ParseDateTime(GameSave.EasterEventEndDate);
        timerText.FormatType = "countdownSimple";
        timerText.SetCountDown(targetDate, HideButton, "0d 00:00:00");
        timerText.Play();
    }

    private void OnEventDateReceived()
    {
        if (GameSave.EasterEventEndDate != string.Empty)
        {
            Debug.Log("EVENT DATA RECIEVED. PARSING ENDDATE: " + GameSave.EasterEventEndDate);
            ParseDateTime(GameSave.EasterEventEndDate);
            timerText.FormatType = "countdown";
            timerText.SetCountDown(targetDate, null, "0d 00:00:00");
            timerText.Play();
        }
        else
        {
            Debug.Log("GS_EasterEventEndDate: " + GameSave.EasterEventEndDate);
        }
    }

    public void OpenBundlePopup()
    {
        Hashtable properties = new Hashtable();
        properties[PopupProperty.Prefab] = SceneInstance<PopupManager>.Instance.GetPopupPrefab(PopupPrefab.BundleNotificationPopup);
        SceneInstance<PopupManager>.Instance.ShowPopup(properties);
    }

    private DateTime ParseDateTime(string dateTime)
    {
        // A failed parse sets targetDate to DateTime.MinValue; the same field is what gets
        // returned.
        DateTime.TryParse(dateTime, out targetDate);
        return targetDate;
    }

    private void HideButton()
    {
        gameObject.SetActive(false);
    }
}
