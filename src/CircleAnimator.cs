/*
 * Moves the object round a horizontal circle about centerPoint while bobbing it up and down, and
 * restarts the motion on each enable.
 */
using UnityEngine;

public class CircleAnimator : AnimatingUpdater
{
	public float Radius = 0.6f;
	public float Height = 0.7f;
	public int RotateFrequency = 3;
	public float Speed = 1f;
    protected float count = 0;
    public Vector3 centerPoint = Vector3.zero;
    protected override void OnEnable()
    {
        base.OnEnable();
        count = 0;
    }
	protected override void UpdateProgress (float deltaTime)
	{
        count += deltaTime * Speed;
        // Maps the sine from [-1, 1] to [0, Height]; the circle turns RotateFrequency times per
        // bob cycle.
        float heightValue = (Mathf.Sin(count) + 1) * Height * .5f;
        transform.localPosition = centerPoint + new Vector3(Mathf.Cos(count * RotateFrequency) * Radius, heightValue, Mathf.Sin(count * RotateFrequency) * Radius);
	}
}
