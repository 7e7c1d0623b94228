/*
 * Shows one permanent store multiplier, for DPS, gold or runes, as an icon and a percentage label
 * on a bar. Reset hides the label, stops the animator and collapses the bar, then fills in the
 * icon and text for the chosen type. The remaining methods reveal these parts step by step
 * afterwards, toggle the fade animation, or swap the icon for the tail effect.
 */
using CalviNor.UIAnimation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoreMultiplierInfo : MonoBehaviour 
{
	public enum StoreMultiplierType
	{
		DPS,
		Gold,
		Rune
	}

	[SerializeField]
	protected Image icon;

	[SerializeField]
	protected Image frame;

	[SerializeField]
	protected TextMeshProUGUI valueText;

	[SerializeField]
	protected UITweenPopupAnimation transitionAnimation;

	[SerializeField]
	protected Animator animator;

	[SerializeField]
	protected RectTransform bar;

	[SerializeField]
	protected GameObject tail;

	public void Reset(StoreMultiplierType type)
	{
		animator.enabled = false;

		valueText.enabled = false;

		// Collapsing the bar to zero size hides it until its size is set again.
		bar.sizeDelta = Vector2.zero;


		switch (type)
		{
			case StoreMultiplierType.DPS:
				// The label is the multiplier as a percentage string followed by its type name,
				// such as the DPS one here.
				SetInfo(FairyEffectTimerHandler.Sprites.GetSpriteByName("icon_store_11"), GameSave.StoreDPSPermanentMultiplier.ToPercentagePrecise() + " DPS");
				break;
			case StoreMultiplierType.Gold:
				SetInfo(FairyEffectTimerHandler.Sprites.GetSpriteByName("icon_store_10"), GameSave.StoreGoldPermanentMultiplier.ToPercentagePrecise() + " Gold");
				break;
			case StoreMultiplierType.Rune:
				SetInfo(FairyEffectTimerHandler.Sprites.GetSpriteByName("icon_store_12"), GameSave.StoreRelicsPermanentMultiplier.ToPercentagePrecise() + " Runes");
				break;
		}
	}

	public void SetInfo(Sprite icon, string sValue)
	{
		this.icon.sprite = icon;

		valueText.text = sValue;
	}

	public void OnBarOpened()
	{
		valueText.enabled = true;
	}

	public void PlayAnimator()
	{
		animator.enabled = true;
	}

	public void FadeIn()
	{
		transitionAnimation.FadeIn();
	}

	public void FadeOut()
	{
		transitionAnimation.FadeOut();
	}

	public void SetEffectActive(bool isActive)
	{
		tail.SetActive(isActive);

		// The tail and the icon with its frame are shown one at a time: true shows only the tail,
		// and false shows only the icon and frame.
		icon.enabled = !isActive;
		frame.enabled = !isActive;
	}
}
