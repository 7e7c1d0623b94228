/// <summary>
/// The game's fixed numbers. Prices and damage are worked out from each hero's InitCost with these.
/// </summary>
public static class GameSetting
{
    /// <summary>
    /// Every hero in the data, ids 0 to 21; ids above 20 are premium heroes.
    /// </summary>
    public const int MaxHeroCount = 22;

    /// <summary>
    /// A hero's level cap before its first evolve; each evolve raises the cap by as much again.
    /// </summary>
    public const int HeroMaxLevel = 100;

    /// <summary>
    /// Each level costs this much more than the one before.
    /// </summary>
    public const double UpgradePriceGrowth = 1.07;

    /// <summary>
    /// The DPS a hero gains per level, as a share of its InitCost.
    /// </summary>
    public const double HeroDamageRatio = 0.1;

    /// <summary>
    /// A passive skill and an evolve cost this many times the hero's next level-up.
    /// </summary>
    public const double SkillCostMultiplier = 5;
    public const double EvolveCostMultiplier = 10;

    /// <summary>
    /// Gems that bring a dead hero back at once; otherwise it is back after HeroDeadTime seconds.
    /// </summary>
    public const long ReviveCost = 5;
    public const float HeroDeadTime = 60f;

    /// <summary>
    /// Keys the next artifact costs for each artifact already owned, plus one.
    /// </summary>
    public const long ArtifactBasePrice = 1;

    /// <summary>
    /// The damage bonus each weapon level gives.
    /// </summary>
    public const float WeaponLevelModifier = 0.1f;

    /// <summary>
    /// Weapons drawn by one weapon spin.
    /// </summary>
    public const int WeaponDrawCount = 3;

    /// <summary>
    /// The first round's monster HP; each round's monster has MonsterHpGrowth times the one before.
    /// </summary>
    public const double MonsterBaseHp = 10;
    public const double MonsterHpGrowth = 1.15;

    /// <summary>
    /// A tap on a weak point, and a critical tap, deal this many times the tap's damage.
    /// </summary>
    public const double WeakPointDamageMultiplier = 5;
    public const double CriticalDamageMultiplier = 2;

    /// <summary>
    /// The hero levels at which the first, second, ... passive skill can be unlocked.
    /// </summary>
    public static int[] SkillUnlockLevel = { 10, 25, 50, 75 };

    /// <summary>
    /// Evolve counts from which a hero's frame changes, each with its frame sprite.
    /// </summary>
    public static int[] EvolveLevel = { 0, 1, 3 };
    public static string[] EvolveLevelFrame = { "frame_hero_0", "frame_hero_1", "frame_hero_2" };

    /// <summary>
    /// Gems for each reward level of an achievement, the first claim to the fifth.
    /// </summary>
    public static int[] AchievementRewardList = { 5, 10, 15, 20, 30 };

    /// <summary>
    /// How many bundle rows the effect shop shows above its effect items.
    /// </summary>
    public static int BundleCount;

    /// <summary>
    /// Seconds after the free artifact upgrade is taken until it is free again, and the least
    /// server time between two reminders of it.
    /// </summary>
    public const int FreeUpgradeDuration = 4 * 60 * 60;
    public const int FreeUpgradeResetInterval = 24 * 60 * 60;

    public static int GetSkillUnlockedCount(int heroLevel)
    {
        int count = 0;
        foreach (int level in SkillUnlockLevel)
        {
            if (heroLevel >= level)
            {
                count++;
            }
        }
        return count;
    }
}
