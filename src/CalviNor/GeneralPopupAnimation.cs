using System.Collections;
using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// Scales the popup up on Show and down on Close over duration seconds of game time, then calls
	/// back. transitionStatus is 0 while a transition runs, 1 after a completed show and 2 after a
	/// completed close.
	/// </summary>
	public abstract class GeneralPopupAnimation : PopupAnimation {

		[SerializeField]
		protected float duration = 0.25f;

		protected int transitionStatus;

		private MethodVoid callback;
		private IEnumerator transition;

		public override void Show (MethodVoid callback)
		{
			Play(1, callback);
		}

		public override void Close (MethodVoid callback)
		{
			Play(2, callback);
		}

		private void Play(int status, MethodVoid callback)
		{
			// A new transition replaces one still running, and only the new callback is called.
			if(transition != null)
			{
				StopCoroutine(transition);
			}
			transitionStatus = 0;
			this.callback = callback;
			transition = Transition(status);
			StartCoroutine(transition);
		}

		private IEnumerator Transition(int status)
		{
			float from = status == 1 ? 0f : 1f;
			for(float time = 0; time < duration; time += Time.deltaTime)
			{
				transform.localScale = Vector3.one * Mathf.Lerp(from, 1f - from, time / duration);
				yield return null;
			}
			transform.localScale = Vector3.one * (1f - from);
			transition = null;
			transitionStatus = status;
			TransitionCallback();
		}

		protected virtual void TransitionCallback ()
		{
			MethodVoid done = callback;
			callback = null;
			if(done != null)
			{
				done();
			}
		}
	}
}
