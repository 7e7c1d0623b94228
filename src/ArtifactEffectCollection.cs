/// <summary>
/// The effects of the artifacts, from each one's level in the save and its data.
/// </summary>
public class ArtifactEffectCollection
{
    public ArtifactEffect GetArtifactEffect(int artifactId)
    {
        return new ArtifactEffect(DataCenter.ArtifactDataDic[artifactId], GameSave.GetArtifactLevel(artifactId));
    }

    public float WeakPointFrequencyModifier
    {
        get { return GetModifier(GameProperty.WeakPointFrequency); }
    }

    public float WeakPointSpeedModifier
    {
        get { return GetModifier(GameProperty.WeakPointSpeed); }
    }

    public float WeakPointAreaModifier
    {
        get { return GetModifier(GameProperty.WeakPointArea); }
    }

    /// <summary>
    /// The main effects of the owned artifacts that change the property, added up.
    /// </summary>
    private float GetModifier(GameProperty property)
    {
        float modifier = 0f;
        foreach (ArtifactData data in DataCenter.ArtifactDataDic.Values)
        {
            if (data.AffectedProperty == property && GameSave.GetArtifactLevel(data.Id) > 0)
            {
                modifier += GetArtifactEffect(data.Id).MainEffect;
            }
        }
        return modifier;
    }
}
