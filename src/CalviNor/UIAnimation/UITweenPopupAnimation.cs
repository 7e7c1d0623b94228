using UnityEngine;

namespace CalviNor.UIAnimation
{
	/// <summary>
	/// Fades like UITweenFadeCrossAnimation and grows from popScale to full size as it fades in.
	/// </summary>
	public class UITweenPopupAnimation : UITweenFadeCrossAnimation {

		[SerializeField]
		protected float popScale = 0.8f;

		protected override void Apply(float value)
		{
			base.Apply(value);
			transform.localScale = Vector3.one * Mathf.Lerp(popScale, 1f, value);
		}
	}
}
