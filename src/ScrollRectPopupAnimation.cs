/*
 * Popup animation that switches child scroll views off on close and back on once the transition
 * callback sees status 1, raising the matching serialized events.
 */
using UnityEngine;
using CalviNor;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class ScrollRectPopupAnimation : GeneralPopupAnimation 
{
	[SerializeField]
	protected UnityEvent OnPopupShown;
	[SerializeField]
	protected UnityEvent OnPopupClose;
	
	protected List<ScrollRect> scrollviews;
	
	
	public override void Close (CalviNor.MethodVoid callback)
	{
		base.Close (callback);
		SetEnable(false);
		if(OnPopupClose != null)
		{
			OnPopupClose.Invoke();
		}
	}
	
	protected override void TransitionCallback ()
	{
		base.TransitionCallback();
		
		if(transitionStatus == 1)
		{
			if(OnPopupShown != null)
			{
				OnPopupShown.Invoke();
				// Scroll views are re-enabled only inside this branch, so they stay off when
				// OnPopupShown is null.
				SetEnable(true);
			}
		}
	}
	
	public void SetEnable(bool isEnable)
	{
		if(scrollviews == null)
		{         
			scrollviews = new List<ScrollRect>(gameObject.GetComponentsInChildren<ScrollRect>(true));
		}
		
		for(int i = 0; i < scrollviews.Count; i++)
		{
			scrollviews[i].enabled = isEnable;
		}
	}
}
