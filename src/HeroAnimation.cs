using CalviNor;

/// <summary>
/// A hero's life in battle. While the hero is dead its DeadTimer counts down the time left, kept
/// in the save, and at zero the hero is back.
/// </summary>
public class HeroAnimation
{
    private readonly int heroId;

    public HeroAnimation(int heroId)
    {
        this.heroId = heroId;
        DeadTimer = new Timer(heroId, GameSetting.HeroDeadTime);
        DeadTimer.OnCounting += (remain, total) => GameSave.SetHeroDeadTime(heroId, remain);
        DeadTimer.OnTimeIsUp += ActionController.OnDeadTimeIsUp;

        // A hero that was dead when the game was left goes on counting.
        float remainTime = GameSave.GetHeroDeadTime(heroId);
        if (remainTime > 0f)
        {
            Die(remainTime);
        }
    }

    public Timer DeadTimer { get; private set; }

    public void Die(float duration)
    {
        GameSave.SetHeroDeadTime(heroId, duration);
        DeadTimer.Reset(duration);
        DeadTimer.StartTimer();
    }

    public void Revive()
    {
        DeadTimer.StopTimer();
        GameSave.SetHeroDeadTime(heroId, 0f);
    }
}
