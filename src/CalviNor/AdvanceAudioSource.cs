using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// Wraps the AudioSource beside it.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class AdvanceAudioSource : MonoBehaviour {

		public AudioSource BaseAudioSource
		{
			get { return GetComponent<AudioSource>(); }
		}

		public void Stop()
		{
			BaseAudioSource.Stop();
		}
	}
}
