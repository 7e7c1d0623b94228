/*
 * Moves its own transform from one point to another over a duration, along a straight, gravity or
 * random-curve path. Play with arguments stores the path and marks it initialized. Reset picks the
 * position formula and its coefficients. UpdateProgress, driven by the AnimatingUpdater base,
 * advances count and samples the formula until duration is reached, and then End invokes the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class PointToPointAnimator : AnimatingUpdater
{
    public enum PathType { StraightLine, Gravity, RandomCurve }


	[SerializeField]
	protected bool isInit = false;

	[SerializeField]
	protected Vector3 fromPosition;

	[SerializeField]
	protected Vector3 toPosition;

	[SerializeField]
	protected float duration;

	[SerializeField]
	protected PathType path = PathType.StraightLine;

	[SerializeField]
	protected UnityEvent callback;



	protected PathCalculator formular;

	protected bool isPlaying = false;
	protected float speed = 1f;
	protected float count;


	public UnityEvent Callback { get { return callback; } }



	
	
	public void Play()
	{
		// Without stored positions, set either by the other Play overload or in the inspector,
		// nothing plays.
		if (isInit)
		{
			Reset();
			isPlaying = true;
		}
		else
		{
			Debug.Log("Required Init Animator");
		}
	}

	public void Play(Vector3 fromPosition, Vector3 toPosition, float duration, PathType path)
	{
		this.fromPosition = fromPosition;
		this.toPosition = toPosition;
		this.duration = duration;
		this.path = path;

		isInit = true;

		Play();
	}

	public void SetCallback(UnityEngine.Events.UnityAction callback)
	{
		if(this.callback == null)
		{
			this.callback = new UnityEvent();
		}

		this.callback.RemoveAllListeners();
		this.callback.AddListener(callback);
	}




	protected void Reset()
	{
		count = 0f;
		switch (path)
		{
			case PathType.Gravity:

				// a is chosen so the gravity term alone reaches toPosition.y at count = duration,
				// since 0.5·a·d² = Δy; for example, Δy 2 over 1 second gives a = 4.
				a = 2 * (toPosition.y - fromPosition.y) / Mathf.Pow(duration, 2f);
				formular = GravityFormular;

				break;
			case PathType.StraightLine:

				formular = StraightLineFormular;

				break;
			case PathType.RandomCurve:

				// amp is drawn anew on every Play, so each run bends sideways by a different
				// amount of up to one unit either way.
				amp = UnityEngine.Random.Range(-1f, 1f);

				formular = CurveFormular;

				break;
		}
	}

	protected override void UpdateProgress(float deltaTime)
	{
		if (isPlaying)
		{
			count += deltaTime * speed;
			transform.position = formular(count);

			// The last frame overshoots count past duration, so the position is snapped to
			// formular(duration) before ending.
			if (count >= duration)
			{
				transform.position = formular(duration);
				End();
			}
		}
	}

	public void End()
	{
		isPlaying = false;

		if(callback != null)
		{
			callback.Invoke();
		}
	}









    protected delegate Vector3 PathCalculator(float delta);

	float a;
	protected Vector3 GravityFormular(float count)
	{
		Vector3 result = fromPosition;

		result.x = Mathf.Lerp(fromPosition.x, toPosition.x, count / duration);
		result.y += 0.5f * a * Mathf.Pow(count, 2);

		return result;
	}

	protected Vector3 StraightLineFormular(float count)
	{
		return Vector3.Lerp(fromPosition, toPosition, count / duration);
	}

	float amp;
	protected Vector3 CurveFormular(float count)
	{
		// The sine is zero at both ends and peaks at amp halfway, so the curve still starts and
		// ends on the straight line's endpoints, with the offset only along x.
		return StraightLineFormular(count) + new Vector3(Mathf.Sin(count * Mathf.PI / duration) * amp, 0f);
	}
}
