/// <summary>
/// An artifact's effects at a level: the main effect is its initial value once for each level, the
/// damage side effect grows by its modifier for each level after the first.
/// </summary>
public class ArtifactEffect
{
    public ArtifactEffect(ArtifactData data, int level)
    {
        MainEffect = data.InitValue * level;
        DamageEffect = data.SideEffectValue + data.SideEffectModifier * (level - 1);
    }

    public float MainEffect { get; private set; }

    public float DamageEffect { get; private set; }
}
