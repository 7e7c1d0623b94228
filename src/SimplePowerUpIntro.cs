/*
 * Intro that plays its Animation and an AudioEvent when shown and hides itself again in
 * PlayComplete. IsPlaying stays true until PlayComplete is called, so that call is needed to end
 * the intro for anyone polling.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(AudioSource))]
public class SimplePowerUpIntro : MonoBehaviour 
{
	[SerializeField]
	private string introName;

	[SerializeField]
	private AudioEvent audioEvent;

	private Animation anim;
	private AudioSource audioSource;

	public string Name
	{
		get { return introName; }
	}

	private bool isPlaying;
	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	private void Awake()
	{
		anim = GetComponent<Animation>();
		audioSource = GetComponent<AudioSource>();

		// Starting inactive keeps a clone invisible until Play.
		gameObject.SetActive(false);
	}

	public virtual void Play(ActiveSkillData skill)
	{
		gameObject.SetActive(true);
		anim.Play();
		audioEvent.Play(audioSource);
	
		isPlaying = true;
	}

	public virtual void PlayComplete()
	{
		isPlaying = false;
		gameObject.SetActive(false);
	}
}
