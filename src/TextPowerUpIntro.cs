/*
 * Intro variant that writes the skill's SpeechCommand into its text before the base intro plays.
 */
using UnityEngine;
using TMPro;

public class TextPowerUpIntro : SimplePowerUpIntro
{
	[SerializeField]
	private TextMeshProUGUI text;

	public override void Play(ActiveSkillData skill)
	{
		text.text = skill.SpeechCommand;

		base.Play(skill);
	}
}
