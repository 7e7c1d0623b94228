/*
 * Plays a projectile effect from an emit point and reports the hit after a fixed delay. Attack
 * restarts two timers keyed by attackIndex. After explosionTime, explosionTimer fires Explosion,
 * which swaps the path effect for the explosion effect and passes the timer's id to the callback.
 * endTimer clears IsPlaying two seconds later. Emit moves the path object with a
 * PointToPointAnimator in a one-second straight line, independent of explosionTime.
 */
using UnityEngine;
using CalviNor;

public class LongDistanceEffect
{
	protected int attackIndex;

	protected GameObject pathEffect;
	protected GameObject explosionEffect;
	protected float explosionTime;
	protected Timer explosionTimer;
	protected Timer endTimer;

	protected Transform emitPoint;


	protected MethodInt attackCallback;
	protected bool isPlaying = false;

	protected PointToPointAnimator effectPathAnimator;
	public LongDistanceEffect(int attackIndex, Transform emitPoint, GameObject pathEffect, GameObject explosionEffect, float explosionTime, MethodInt attack)
	{
		this.attackIndex = attackIndex;
		this.emitPoint = emitPoint;
		this.pathEffect = pathEffect;
		this.explosionEffect = explosionEffect;
		this.explosionTime = explosionTime;
		this.attackCallback = attack;

		// The animator is added to the path object itself, so the effect flies by moving its own
		// transform.
		effectPathAnimator = pathEffect.AddComponent<PointToPointAnimator>();

		explosionTimer = new Timer(attackIndex, explosionTime);
		explosionTimer.OnTimeIsUp += Explosion;

		// End comes 2 seconds after the explosion; for example, an explosionTime of 1.5 clears
		// IsPlaying at 3.5 seconds.
		endTimer = new Timer(attackIndex, explosionTime + 2f);
		endTimer.OnTimeIsUp += End;

		this.pathEffect.SetActive(false);
		this.explosionEffect.SetActive(false);
	}

	public bool IsPlaying
	{
		get { return isPlaying; }
		set { isPlaying = value; }
	}

	public virtual void Attack()
	{
		isPlaying = true;

		explosionTimer.Reset();
		explosionTimer.StartTimer();

		endTimer.Reset();
		endTimer.StartTimer();

		Emit();
	}

	public virtual void Emit()
	{
		pathEffect.transform.position = emitPoint.position;
		pathEffect.SetActive(true);

		effectPathAnimator.Play(
			emitPoint.position,
			Calculation.GetPointFromCircle(
				new Vector3(0.2f, +   1.2f, emitPoint.position.z), 
				0.5f
			),
			1f,
			PointToPointAnimator.PathType.StraightLine
		);
	}

	protected virtual void Explosion(int id)
	{
		// The explosion appears wherever the path object is when the timer fires, not necessarily
		// at the path's target.
		explosionEffect.transform.position = pathEffect.transform.position;
		explosionEffect.SetActive(true);
		pathEffect.SetActive(false);

		if (attackCallback != null)
		{
			attackCallback(id);
		}
	}

	protected virtual void End(int id)
	{
		isPlaying = false;
	}

	public void EffectExchange(GameObject pathEffect, GameObject explosionEffect)
	{
		// The old objects are destroyed here, and the new ones become owned by this instance; the
		// timers and the callback stay as they are.
		GameObject.Destroy(this.pathEffect);
		GameObject.Destroy(this.explosionEffect);

		this.pathEffect = pathEffect;
		this.explosionEffect = explosionEffect;

		effectPathAnimator = pathEffect.AddComponent<PointToPointAnimator>();

		this.pathEffect.SetActive(false);
		this.explosionEffect.SetActive(false);
	}
}
