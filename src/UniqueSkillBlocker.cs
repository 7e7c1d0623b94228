/*
 * Darkens the screen with a sprite during a unique skill and then calls back. It reuses the
 * TimeoutBlocker countdown but starts transparent. On each counting frame it sets the alpha from
 * fadeCurve at the elapsed fraction, and hiding invokes Callback.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(SpriteRenderer))]
public class UniqueSkillBlocker : TimeoutBlocker
{
	public static UniqueSkillBlocker Instance;
	public UnityEvent Callback;

	protected SpriteRenderer blockerSprite;
	public SpriteRenderer BlockerSprite
	{
		get
		{
			if(blockerSprite == null)
			{
				blockerSprite = GetComponent<SpriteRenderer>();
			}

			return blockerSprite;
		}
	}

	[SerializeField]
	protected AnimationCurve fadeCurve = new AnimationCurve(
		new Keyframe(0f, 0f),
		new Keyframe(0.3f, 1f),
		new Keyframe(1f, 0f)
	);

	void Awake()
	{
		Instance = this;
	}

	public void Show(UnityAction callback, float timeout)
	{
		Callback.RemoveAllListeners();
		// Only one listener is kept, so each Show replaces the previous callback.
		Callback.AddListener(callback);

		Show(timeout);
	}

	protected override void ShowBlocker()
	{
		BlockerSprite.color = new Color(0, 0, 0, 0f);
	}

	protected override void CountingUpdate()
	{
		base.CountingUpdate();

		// Progress runs from 0 to 1; for example, a timeout of 2 left of a duration of 4 gives
		// 0.5, which falls past the curve's peak at 0.3, where the alpha is falling toward 0.
		BlockerSprite.color = new Color(0, 0, 0, fadeCurve.Evaluate(1f - timeout / timeoutDuration));
	}

	protected override void HideBlocker()
	{
		BlockerSprite.color = new Color(0, 0, 0, 0f);

		if (Callback != null)
		{
			Callback.Invoke();
		}
	}

	public void ResetTimeout(float timeout)
	{
		// Only the remaining time changes and timeoutDuration stays, so the fade fraction jumps
		// accordingly.
		this.timeout = timeout;
	}
}
