// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Init initializes and calls back at
// once; ActivateApp, LogPurchase and LogAppEvent send nothing and are recorded in FB.Calls for the
// host to read. FB.Reset is the host's side: it forgets the init and the calls.
using System.Collections.Generic;
using System.Globalization;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    /// <summary>The SDK's names of the standard app events.</summary>
    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
        public const string SpentCredits = "fb_mobile_spent_credits";
        public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
    }

    /// <summary>One recorded call: its name, value, currency and parameters.</summary>
    public sealed class FBCall
    {
        public string Name;
        public float? Value;
        public string Currency;
        public Dictionary<string, object> Parameters;

        /// <summary>The name, then the value and currency when given, e.g. "LogPurchase 4.99 USD".</summary>
        public override string ToString()
        {
            string text = Name;
            if (Value != null) text += " " + Value.Value.ToString(CultureInfo.InvariantCulture);
            if (Currency != null) text += " " + Currency;
            return text;
        }
    }

    public static class FB
    {
        public static readonly List<FBCall> Calls = new List<FBCall>();

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Calls.Add(new FBCall { Name = "ActivateApp" });
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Calls.Add(new FBCall { Name = "LogPurchase", Value = logPurchase, Currency = currency, Parameters = parameters });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Calls.Add(new FBCall { Name = logEvent, Value = valueToSum, Parameters = parameters });
        }

        /// <summary>The host's side: not initialized, nothing recorded.</summary>
        public static void Reset()
        {
            IsInitialized = false;
            Calls.Clear();
        }
    }
}
