using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// Plays the game's sounds by name, each an AudioClip under Resources/Sound/; a popup opening
	/// or closing has its own sound.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class SoundManager : Singleton<SoundManager> {

		public void Play(string clipName)
		{
			Play(clipName, false);
		}

		public void Play(string clipName, bool loop)
		{
			AudioClip clip = Resources.Load<AudioClip>("Sound/" + clipName);
			if (clip == null)
			{
				Debug.Log("No sound " + clipName);
				return;
			}
			AudioSource source = GetComponent<AudioSource>();
			source.clip = clip;
			source.loop = loop;
			source.Play();
		}

		public void OnPopupShow()
		{
			Play("PopupShow");
		}

		public void OnPopupClose()
		{
			Play("PopupClose");
		}
	}
}
