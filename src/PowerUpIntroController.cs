/*
 * Plays a named intro animation before a power-up and then runs the caller's callback. Init clones
 * each prefab in powerUpIntroList under this transform, keyed by Name, and skips later duplicates.
 * PlayPowerUpIntro rolls against introTriggerPercentage. It either calls back at once or starts a
 * coroutine that waits until the chosen intro stops playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PowerUpIntroController : MonoBehaviour
{
	protected static PowerUpIntroController instance;
	public static PowerUpIntroController Instance
	{
		get
		{
			// Awake sets instance, so the scene search runs only if Instance is read before Awake
			// or after the object is gone.
			if (instance != null) return instance;

			instance = FindObjectOfType<PowerUpIntroController>();

			return instance;
		}
	}

	[SerializeField]
	private SimplePowerUpIntro[] powerUpIntroList;

	private Dictionary<string, SimplePowerUpIntro> powerUpIntroDict = new Dictionary<string, SimplePowerUpIntro>();

	private bool isPlayingIntro;
	public bool IsPlayingIntro
	{
		get { return isPlayingIntro; }
	}

	[Range(0,1)]
	[SerializeField]
	private float introTriggerPercentage = 1f;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		Init();
	}

	private void Init()
	{
		for (int i = 0; i < powerUpIntroList.Length; i++)
		{
			if (!powerUpIntroDict.ContainsKey(powerUpIntroList[i].Name))
			{
				SimplePowerUpIntro introClone = Instantiate(powerUpIntroList[i],transform);
				powerUpIntroDict.Add(introClone.Name, introClone);
			}
		}
	}

	public void PlayPowerUpIntro(ActiveSkillData skill, Action callback=null) 
	{
		if (!TriggerIntro())
		{
			if (callback != null) callback();
			return;
		}

		StartCoroutine(PlayPowerUpIntroRoutine(skill, callback));
	}

	bool TriggerIntro()
	{
		// Random.value lies in [0,1], so with a setting of 0.3 the intro is skipped whenever the
		// roll is above 0.3.
		if (UnityEngine.Random.value > introTriggerPercentage)
		{
			return false;
		}

		return true;
	}

	IEnumerator PlayPowerUpIntroRoutine(ActiveSkillData skill, Action callback = null) 
	{
		SimplePowerUpIntro powerUpIntro;

		if (powerUpIntroDict.TryGetValue(skill.PowerUpIntro, out powerUpIntro) )
		{
			isPlayingIntro = true;
			powerUpIntro.Play(skill);

			// Yields one frame per pass until the intro's PlayComplete clears IsPlaying.
			while (powerUpIntro.IsPlaying)
			{
				yield return null;
			}

			if (callback != null) callback();
			isPlayingIntro = false;
		}else
		{
			// With no such intro the callback still runs, so the power-up flow goes on; isPlayingIntro
			// stays unchanged.
			Debug.LogWarning(gameObject.name + " powerup intro does not exists");
			if (callback != null) callback();
		}
	}
}
