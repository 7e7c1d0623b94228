using UnityEngine;

public class TimeoutBlocker : MonoBehaviour {
	public const float DefaultTimeout = 10f;

	/// <summary>
	/// A negative value means not counting. Show starts the countdown from the given time; Close
	/// ends it.
	/// </summary>
	protected float timeout = -1;
	protected float timeoutDuration = DefaultTimeout;

	public void Show()
	{
		Show(DefaultTimeout);
	}

	public void Show(float timeout)
	{
		this.timeout = timeout;
		timeoutDuration = timeout;

		ShowBlocker();
	}

	protected virtual void ShowBlocker()
	{
		// Needs a SpriteRenderer on this object, looked up on each call.
		GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.8f);
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
		if (timeout >= 0f)
		{
			CountingUpdate();
		}
	}

	protected virtual void CountingUpdate()
	{
		timeout -= Time.deltaTime;

		// Fires once: after dropping below zero, Update stops counting.
		if(timeout < 0f)
		{
			TimeoutAction();
		}
	}

	public void Close()
	{
		timeout = -1;
		HideBlocker();
	}

	protected virtual void HideBlocker()
	{
		GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0f);
	}

	protected virtual void TimeoutAction()
	{
		Close();
	}
}
