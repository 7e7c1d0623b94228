using System;

/// <summary>
/// The stage the player fights in: its round, kept in the save, and the monster in it.
/// </summary>
public class StageInfo
{
    public int CurrentRound
    {
        get { return GameSave.CurrentRound; }
    }

    public EnemyType MonsterType { get; private set; }

    /// <summary>
    /// HP left; 0 while no monster is in the stage.
    /// </summary>
    public double MonsterHp { get; private set; }

    /// <summary>
    /// A monster of the type comes in with MonsterBaseHp, MonsterHpGrowth times more for each round
    /// after the first.
    /// </summary>
    public void SetMonster(EnemyType type)
    {
        MonsterType = type;
        MonsterHp = GameSetting.MonsterBaseHp * Math.Pow(GameSetting.MonsterHpGrowth, CurrentRound - 1);
    }

    /// <summary>
    /// True when this hit kills the monster.
    /// </summary>
    public bool Hit(double damage)
    {
        MonsterHp = Math.Max(MonsterHp - damage, 0);
        return MonsterHp == 0;
    }
}
