using System;

/// <summary>
/// An active skill of the player's hero: its record and its level from the save.
/// </summary>
public class ActiveSkill
{
    public ActiveSkill(ActiveSkillData data)
    {
        Data = data;
    }

    public ActiveSkillData Data { get; private set; }

    public int Id
    {
        get { return Data.Id; }
    }

    public int Level
    {
        get { return GameSave.GetActiveSkillLevel(Id); }
    }

    /// <summary>
    /// The hero level the skill needs before it can be learnt.
    /// </summary>
    public int UnlockLevel
    {
        get { return Data.UnLockLevel; }
    }

    /// <summary>
    /// InitCost for the first level, CostModifier times more for each level after.
    /// </summary>
    public double Price
    {
        get { return Data.InitCost * Math.Pow(Data.CostModifier, Level); }
    }
}
