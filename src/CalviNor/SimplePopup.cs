/*
 * A popup that can be shown directly through PopupManager.ShowPopup or run as a queued item. When
 * it is queued, QueueStart takes the next parameter table from the manager, registers the popup as
 * active and shows it. Close removes it from the manager's list and, after the close animation,
 * deactivates the object, whose OnDisable then marks the queue item completed. Subclasses fill in
 * InitPopup and the did-show and did-close hooks.
 */
using UnityEngine;
using System.Collections;

namespace CalviNor
{
	[RequireComponent(typeof(PopupAnimation))]
	public class SimplePopup : QueueObject {
		
		protected PopupAnimation transition;
		public PopupAnimation PopupAnimation{
			get
			{
				// Uses the stored transition if one is set; otherwise it looks up the component
				// that RequireComponent keeps present.
				if(transition)
				{
					return transition;
				}
				return GetComponent<PopupAnimation>();
			}
		}

		protected Hashtable parameters;
		public delegate void PopupEvent();
		public event PopupEvent PopupWillShowEvent;
		public event PopupEvent PopupDidShowEvent;
		public event PopupEvent PopupWillCloseEvent;
		public event PopupEvent PopupDidCloseEvent;
		
		public override void QueueStart ()
		{
			status = QueueStatus.Executing;
			gameObject.SetActive(true);
			transform.SetAsLastSibling();
			// This dequeues from the manager, so queued popups must start in the same order their
			// parameters were enqueued.
			SetParameters(SceneInstance<PopupManager>.Instance.QueuePopupData);
			SceneInstance<PopupManager>.Instance.ActivePopup = this;

			Show();
		}
		
		public override void QueueCompleted ()
		{
			status = QueueStatus.Completed;
		}
		
		protected virtual void OnDisable ()
		{
			// Completes the queue item even when the popup is disabled without going through
			// Close.
			if (status != QueueStatus.Completed)
			{
				QueueCompleted ();
			}
		}
		
		public virtual void SetParameters(Hashtable parameters)
		{
			this.parameters = parameters;
		}
		
		protected virtual void InitPopup()
		{
			
		}
		
		public virtual void Show()
		{
			if(!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
		
			if(parameters!=null){
				InitPopup();
			}
			if(PopupWillShowEvent != null) PopupWillShowEvent();
			PopupAnimation.Show(()=>{
				PopupDidShow();
				if(PopupDidShowEvent != null) PopupDidShowEvent();
			});
		}
		
		public virtual void Close()
		{
			TriggerPopupWillCloseEvent ();
			// Removes this popup from the manager's list, wherever it stands.
			SceneInstance<PopupManager>.Instance.RemoveActivePopup(this);
			PopupAnimation.Close(()=>{
				PopupDidClose();
				TriggerPopupDidCloseEvent ();
			});
		}
		public virtual void PopupDidShow()
		{
		}
		
		public virtual void PopupDidClose()
		{
			gameObject.SetActive(false);
		}

		public virtual void BackAction()
		{
			Close();
		}

		protected void TriggerPopupWillShowEvent(){
			if(PopupWillShowEvent!=null) PopupWillShowEvent();
		}
		protected void TriggerPopupWillCloseEvent(){
			if(PopupWillCloseEvent!=null) PopupWillCloseEvent();
		}
		protected void TriggerPopupDidCloseEvent(){
			if(PopupDidCloseEvent!=null) PopupDidCloseEvent();
		}
	}
}
