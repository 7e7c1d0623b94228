using UnityEngine;

/// <summary>
/// A sound kept as an asset: it plays its clip on the source it is given.
/// </summary>
public class AudioEvent : ScriptableObject
{
    [SerializeField] protected AudioClip clip;

    public virtual void Play(AudioSource source)
    {
        source.clip = clip;
        source.Play();
    }
}
