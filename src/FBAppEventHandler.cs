/*
 * Sends Facebook app events only once the age check allows it. Start either initializes at once or
 * waits for PluginWrapper's OnAgeSet. Initialize brings up the Facebook SDK and activates the app,
 * and resuming from a pause activates it again. Each public Log method builds a parameter
 * dictionary and passes it through LogPurchase or LogAppEvent, which drop the event unless the age
 * is valid and the SDK is initialized.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FBAppEventHandler : CalviNor.Singleton<FBAppEventHandler> 
{
	bool initialized = false;

	protected virtual void Start()
	{
		if (!PluginWrapper.Instance.IsValidAge)
		{
			// While the age is not yet valid, this subscription is the only path to Initialize; a
			// later OnAgeSet(true) starts it.
			PluginWrapper.OnAgeSet += OnAgeSet;
		}
		else
		{
			Initialize();
		}
	}

	protected void OnApplicationPause(bool pauseStatus)
	{
		if (!ShouldLogEvent()) return;

		// Only a resume, where pauseStatus is false, activates the app; pausing does nothing.
		if (!pauseStatus)
		{
			if (FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				FB.Init(() =>
				{
					FB.ActivateApp();
				});
			}
		}
	}

	public void OnAgeSet(bool isValidAge)
	{
		if (isValidAge)
		{
			Initialize();
		}
	}

	protected void Initialize()
	{
		// The flag lets Initialize run once even if both Start and OnAgeSet reach it.
		if (initialized) return;
		initialized = true;

		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(() =>
			{
				FB.ActivateApp();
			});
		}
	}

	protected bool ShouldLogEvent()
	{
		// Events logged before FB.Init completes are dropped, not queued.
		return PluginWrapper.Instance.IsValidAge && FB.IsInitialized;
	}

	protected void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
	{
		if (!ShouldLogEvent()) return;

		FB.LogPurchase(logPurchase, currency, parameters);
	}

	protected void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
	{
		if (!ShouldLogEvent()) return;

		FB.LogAppEvent(logEvent, valueToSum, parameters);
	}

	public virtual void LogPurchaseEvent(float price, string skuName, string currency = null)
	{
		var parameters = new Dictionary<string, object>();
		parameters["packageSkuName"] = skuName;
		parameters["fb_content_type"] = skuName;
		parameters["fb_content_id"] = skuName;
		// A null currency is stored as a null value under fb_currency and is also passed on to
		// LogPurchase.
		parameters["fb_currency"] = currency;


		LogPurchase(price, currency, parameters);
	}

	public virtual void LogSpentCreditsEvent(string creditsType, double totalValue)
	{
		var parameters = new Dictionary<string, object>();
		parameters["fb_content_id"] = creditsType;
		parameters["fb_content_type"] = creditsType;

		// The double total is narrowed to float, so very large or very precise totals lose
		// precision.
		LogAppEvent(AppEventName.SpentCredits, (float)totalValue, parameters);
	}

	public virtual void LogAchievedLevelEvent(int levelReached, int valueToSum = 1)
	{
		var parameters = new Dictionary<string, object>();
		parameters["fb_level"] = levelReached;

		// The int valueToSum converts to float?, so by default each call adds 1.
		LogAppEvent(AppEventName.AchievedLevel, valueToSum, parameters);
	}

	public virtual void LogUnlockedAchievementEvent(string achievementID)
	{
		var parameters = new Dictionary<string, object>();
		parameters["fb_content_id"] = achievementID;
		parameters["fb_description"] = achievementID;

		LogAppEvent(AppEventName.UnlockedAchievement, parameters: parameters);
	}

	public virtual void LogCompletedTutorialEvent()
	{
		var parameters = new Dictionary<string, object>();
		parameters["fb_success"] = 1;

		LogAppEvent(AppEventName.CompletedTutorial, parameters: parameters);
	}
}
