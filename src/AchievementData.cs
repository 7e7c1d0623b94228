/*
 * Plain settable record for one achievement: id, description, icon name, numeric condition values
 * and per-platform id lists.
 */
using System.Collections.Generic;

public class AchievementData
{
    public AchievementData()
    {
    }

    public int Id { get; set; }

    public string Description { get; set; }

    public string IconName { get; set; }

    public List<double> Condition { get; set; }

    public List<string> iOSID { get; set; }

    public List<string> AndroidID { get; set; }
}
