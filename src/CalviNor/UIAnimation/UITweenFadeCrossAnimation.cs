using System.Collections;
using UnityEngine;

namespace CalviNor.UIAnimation
{
	/// <summary>
	/// Fades its CanvasGroup in or out over duration seconds of game time, so that one page can fade
	/// in while another fades out. A page that has faded out is deactivated, and fading in activates
	/// it again.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class UITweenFadeCrossAnimation : MonoBehaviour {

		[SerializeField]
		protected float duration = 0.3f;

		private IEnumerator tween;

		public void FadeIn()
		{
			gameObject.SetActive(true);
			Play(1f);
		}

		public void FadeOut()
		{
			Play(0f);
		}

		private void Play(float target)
		{
			if(tween != null)
			{
				StopCoroutine(tween);
			}
			tween = Tween(GetComponent<CanvasGroup>().alpha, target);
			StartCoroutine(tween);
		}

		private IEnumerator Tween(float from, float to)
		{
			for(float time = 0; time < duration; time += Time.deltaTime)
			{
				Apply(Mathf.Lerp(from, to, time / duration));
				yield return null;
			}
			Apply(to);
			tween = null;
			if(to == 0f)
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Shows the tween at value, from 0 (out) to 1 (in).
		/// </summary>
		protected virtual void Apply(float value)
		{
			GetComponent<CanvasGroup>().alpha = value;
		}
	}
}
