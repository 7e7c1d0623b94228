using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Evmevan;
using UnityEngine;

/// <summary>
/// The player's progress and settings, kept in PlayerPrefs. Large numbers are kept as text.
/// </summary>
public static class GameSave
{
    public static double MainCurrency
    {
        get { return GetDouble("MainCurrency"); }
        set { SetDouble("MainCurrency", value); }
    }

    public static long PremiumCurrency
    {
        get { return (long)GetDouble("PremiumCurrency"); }
        set { SetDouble("PremiumCurrency", value); }
    }

    public static long Relics
    {
        get { return (long)GetDouble("Relics"); }
        set { SetDouble("Relics", value); }
    }

    public static long TournamentPoints
    {
        get { return (long)GetDouble("TournamentPoints"); }
        set { SetDouble("TournamentPoints", value); }
    }

    /// <summary>
    /// True once the welcome gift has been collected.
    /// </summary>
    public static bool WelcomeGift
    {
        get { return GetBool("WelcomeGift", false); }
        set { SetBool("WelcomeGift", value); }
    }

    /// <summary>
    /// Daily rewards claimed in a row, and the day of the last claim (DateTime.MinValue before the
    /// first).
    /// </summary>
    public static int DailyRewardStreak
    {
        get { return PlayerPrefs.GetInt("DailyRewardStreak", 0); }
    }

    public static DateTime LastDailyRewardDate
    {
        get
        {
            string saved = PlayerPrefs.GetString("LastDailyRewardDate", "");
            return saved.Length == 0 ? DateTime.MinValue : DateTime.Parse(saved, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The round the player fights in, from 1.
    /// </summary>
    public static int CurrentRound
    {
        get { return PlayerPrefs.GetInt("CurrentRound", 1); }
        set { PlayerPrefs.SetInt("CurrentRound", value); }
    }

    /// <summary>
    /// The highest id among the heroes bought; the player starts with hero 0.
    /// </summary>
    public static int HighestHero
    {
        get { return PlayerPrefs.GetInt("HighestHero", 0); }
        set { PlayerPrefs.SetInt("HighestHero", value); }
    }

    /// <summary>
    /// 0 until the hero is bought. The player's own hero, 0, starts at level 1.
    /// </summary>
    public static int GetHeroLevel(int heroId)
    {
        return PlayerPrefs.GetInt("HeroLevel" + heroId, heroId == 0 ? 1 : 0);
    }

    public static void SetHeroLevel(int heroId, int level)
    {
        PlayerPrefs.SetInt("HeroLevel" + heroId, level);
    }

    public static int GetHeroEvolveCount(int heroId)
    {
        return PlayerPrefs.GetInt("HeroEvolve" + heroId, 0);
    }

    public static void SetHeroEvolveCount(int heroId, int count)
    {
        PlayerPrefs.SetInt("HeroEvolve" + heroId, count);
    }

    /// <summary>
    /// The passive skill ids the hero owns, in the order they were unlocked.
    /// </summary>
    public static List<int> GetHeroSkills(int heroId)
    {
        string saved = PlayerPrefs.GetString("HeroSkills" + heroId, "");
        return saved.Length == 0 ? new List<int>() : saved.Split(',').Select(int.Parse).ToList();
    }

    public static void SetHeroSkills(int heroId, List<int> skills)
    {
        PlayerPrefs.SetString("HeroSkills" + heroId, string.Join(",", skills));
    }

    /// <summary>
    /// Seconds left before a dead hero is back; 0 while it is alive.
    /// </summary>
    public static float GetHeroDeadTime(int heroId)
    {
        return PlayerPrefs.GetFloat("HeroDeadTime" + heroId, 0f);
    }

    public static void SetHeroDeadTime(int heroId, float seconds)
    {
        PlayerPrefs.SetFloat("HeroDeadTime" + heroId, seconds);
    }

    public static int GetWeaponLevel(int heroId)
    {
        return PlayerPrefs.GetInt("WeaponLevel" + heroId, 0);
    }

    public static float GetWeaponModifier(int heroId)
    {
        return GetWeaponLevel(heroId) * GameSetting.WeaponLevelModifier;
    }

    public static void SetWeaponLevel(int heroId, int level)
    {
        PlayerPrefs.SetInt("WeaponLevel" + heroId, level);
    }

    /// <summary>
    /// The full sets of weapons: the lowest level among all the weapons.
    /// </summary>
    public static int WeaponCollectionLevel
    {
        get { return DataCenter.WeaponDataDic.Keys.Min(id => GetWeaponLevel(id)); }
    }

    public static int GetActiveSkillLevel(int skillId)
    {
        return PlayerPrefs.GetInt("ActiveSkillLevel" + skillId, 0);
    }

    public static int ArtifactCount
    {
        get { return PlayerPrefs.GetInt("ArtifactCount", 0); }
        set { PlayerPrefs.SetInt("ArtifactCount", value); }
    }

    /// <summary>
    /// 0 until the artifact is owned.
    /// </summary>
    public static int GetArtifactLevel(int id)
    {
        return PlayerPrefs.GetInt("ArtifactLevel" + id, 0);
    }

    public static void SetArtifactLevel(int id, int level)
    {
        PlayerPrefs.SetInt("ArtifactLevel" + id, level);
    }

    /// <summary>
    /// How many of the achievement's conditions the progress has reached.
    /// </summary>
    public static int GetAchievementLevel(int id)
    {
        return PlayerPrefs.GetInt("AchievementLevel" + id, 0);
    }

    public static void SetAchievementLevel(int id, int level)
    {
        PlayerPrefs.SetInt("AchievementLevel" + id, level);
    }

    /// <summary>
    /// How many of the achievement's rewards have been collected.
    /// </summary>
    public static int GetAchievementRewardLevel(int id)
    {
        return PlayerPrefs.GetInt("AchievementRewardLevel" + id, 0);
    }

    public static void SetAchievementRewardLevel(int id, int level)
    {
        PlayerPrefs.SetInt("AchievementRewardLevel" + id, level);
    }

    /// <summary>
    /// True while a reached level's reward waits to be collected.
    /// </summary>
    public static bool IsAchievementReward(int id)
    {
        return GetAchievementRewardLevel(id) < GetAchievementLevel(id);
    }

    public static double GetAchievementProgress(int id)
    {
        return GetDouble("AchievementProgress" + id);
    }

    public static void SetAchievementProgress(int id, double progress)
    {
        SetDouble("AchievementProgress" + id, progress);
    }

    /// <summary>
    /// How many times the shop item has been bought.
    /// </summary>
    public static int GetPurchaseRecord(int shopItemId)
    {
        return PlayerPrefs.GetInt("PurchaseRecord" + shopItemId, 0);
    }

    public static bool GetBundleStart(int bundleId)
    {
        return PlayerPrefs.GetInt("BundleStart" + bundleId, 0) == 1;
    }

    /// <summary>
    /// When the bundle ends, as a date and time text.
    /// </summary>
    public static string GetBundleTime(int bundleId)
    {
        return PlayerPrefs.GetString("BundleTime" + bundleId, "");
    }

    /// <summary>
    /// The store's lasting DPS multiplier; 1 until bought.
    /// </summary>
    public static float StoreDPSPermanentMultiplier
    {
        get { return PlayerPrefs.GetFloat("StoreDPSPermanentMultiplier", 1f); }
        set { PlayerPrefs.SetFloat("StoreDPSPermanentMultiplier", value); }
    }

    /// <summary>
    /// The store's lasting gold and relics multipliers; 1 until bought.
    /// </summary>
    public static float StoreGoldPermanentMultiplier
    {
        get { return PlayerPrefs.GetFloat("StoreGoldPermanentMultiplier", 1f); }
        set { PlayerPrefs.SetFloat("StoreGoldPermanentMultiplier", value); }
    }

    public static float StoreRelicsPermanentMultiplier
    {
        get { return PlayerPrefs.GetFloat("StoreRelicsPermanentMultiplier", 1f); }
        set { PlayerPrefs.SetFloat("StoreRelicsPermanentMultiplier", value); }
    }

    public static void SetPurchaseRecord(int shopItemId, int count)
    {
        PlayerPrefs.SetInt("PurchaseRecord" + shopItemId, count);
    }

    /// <summary>
    /// The bundle is on sale from now until end.
    /// </summary>
    public static void SetBundleStart(int bundleId, DateTime end)
    {
        PlayerPrefs.SetInt("BundleStart" + bundleId, 1);
        SetBundleTime(bundleId, end);
    }

    public static void SetBundleTime(int bundleId, DateTime end)
    {
        PlayerPrefs.SetString("BundleTime" + bundleId, end.ToString("s", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// When the Easter event ends, as a date and time text; empty until the date is received.
    /// </summary>
    public static string EasterEventEndDate
    {
        get { return PlayerPrefs.GetString("EasterEventEndDate", string.Empty); }
        set { PlayerPrefs.SetString("EasterEventEndDate", value); }
    }

    /// <summary>
    /// True once all three trinity stones have been owned.
    /// </summary>
    public static bool TrinityComplete
    {
        get { return GetBool("TrinityComplete", false); }
        set { SetBool("TrinityComplete", value); }
    }

    public static bool VibrationOn
    {
        get { return GetBool("VibrationOn", true); }
        set { SetBool("VibrationOn", value); }
    }

    /// <summary>
    /// Whether the game service is on; a sign-in turns it on.
    /// </summary>
    public static bool GameServiceActive
    {
        get { return GetBool("GameServiceActive", false); }
        set { SetBool("GameServiceActive", value); }
    }

    public static bool NotificationOn
    {
        get { return GetBool("NotificationOn", true); }
        set { SetBool("NotificationOn", value); }
    }

    public static bool VoiceOverOn
    {
        get { return GetBool("VoiceOverOn", true); }
        set { SetBool("VoiceOverOn", value); }
    }

    /// <summary>
    /// The server time at which the free artifact upgrade was last taken; -1 when none.
    /// </summary>
    public static int FreeUpgradeTime
    {
        get { return PlayerPrefs.GetInt("FreeUpgradeTime", -1); }
        set { PlayerPrefs.SetInt("FreeUpgradeTime", value); }
    }

    /// <summary>
    /// The server time at which the free upgrade reminder was last scheduled.
    /// </summary>
    public static int LastFreeUpgradeResetTime
    {
        get { return PlayerPrefs.GetInt("LastFreeUpgradeResetTime", 0); }
        set { PlayerPrefs.SetInt("LastFreeUpgradeResetTime", value); }
    }

    /// <summary>
    /// The version of the news the player chose not to see again.
    /// </summary>
    public static int NewsVersion
    {
        get { return PlayerPrefs.GetInt("NewsVersion", 0); }
        set { PlayerPrefs.SetInt("NewsVersion", value); }
    }

    /// <summary>
    /// The general tutorial's step: 0 before it starts, -1 once it is done.
    /// </summary>
    public static int GeneralTutorial
    {
        get { return PlayerPrefs.GetInt("GeneralTutorial", 0); }
        set { PlayerPrefs.SetInt("GeneralTutorial", value); }
    }

    /// <summary>
    /// A game whose tutorial has not started yet.
    /// </summary>
    public static bool IsNewGame
    {
        get { return GeneralTutorial == 0; }
    }

    /// <summary>
    /// True until the player buys an artifact for the first time.
    /// </summary>
    public static bool FirstTimePurchaseArtifact
    {
        get { return GetBool("FirstTimePurchaseArtifact", true); }
        set { SetBool("FirstTimePurchaseArtifact", value); }
    }

    public static LanguageCode Language
    {
        get { return (LanguageCode)PlayerPrefs.GetInt("Language", (int)LanguageCode.English); }
        set { PlayerPrefs.SetInt("Language", (int)value); }
    }

    private static bool GetBool(string key, bool byDefault)
    {
        return PlayerPrefs.GetInt(key, byDefault ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static double GetDouble(string key)
    {
        return double.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);
    }

    private static void SetDouble(string key, double value)
    {
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
}
