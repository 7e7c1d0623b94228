/// <summary>
/// Settable record naming one enemy, its prefab and its skin.
/// </summary>
public class EnemyData
{
    public EnemyData()
    {
    }

    public int Id { get; set; }

    public string Name { get; set; }              // 怪物名稱

    public string PrefabName { get; set; }        // 怪物預置物名稱

    public string SkinName { get; set; }          // 皮膚名稱
}
