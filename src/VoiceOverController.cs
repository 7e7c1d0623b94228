/*
 * Holds the voice-over audio source and stops or mutes it on request, saving the on/off choice to
 * GameSave.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

public class VoiceOverController : MonoBehaviour
{
    public static VoiceOverController Instance;

	[SerializeField]
	private AdvanceAudioSource voAudioSource;

    void Awake()
    {
        Instance = this;
    }

	public AudioClip PlayVoiceOverByName(string name)
	{
		return null;
	}

	public void StopVoiceOver()
	{
		voAudioSource.Stop();
	}

	public virtual void ToggleVO(bool isOn)
	{
		GameSave.VoiceOverOn = isOn;
		// Muting is done by volume, so a clip that is playing keeps playing silently.
		voAudioSource.BaseAudioSource.volume = isOn ?  1f : 0f;
	}

}
