using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace CalviNor
{
	/// <summary>
	/// Popups shown at once are stacked in popupList, and the last entry is the active one. Queued
	/// popups keep their parameters in queuePopupData until QueueStart takes them.
	/// </summary>
	public class PopupManager : SceneInstance<PopupManager> {
		
		private List<SimplePopup> popupList = new List<SimplePopup>();
		private Queue<Hashtable> queuePopupData = new Queue<Hashtable>();
		
		public MethodString OnPopupShowed;
		public MethodString OnPopupClosed;
		
		void Awake ()
		{
			// If there is already an instance and it's not `this` instance,
			// destroy the gameobject because of violation of signleton properties
			if(instance == null) {
				
				// Set static instance
				instance = this;
				// Keeps the manager alive across scene loads, which is why OnLevelWasLoaded resets
				// its lists.
				DontDestroyOnLoad(this);
				
			} else if(instance != this)
			    // Destroy this gameobject to enforce signleton pattern
				Destroy(gameObject);
		}
		
		void OnLevelWasLoaded (int level)
		{
			// Both lists and the popup queue are emptied on every level load, so nothing from the
			// previous scene stays listed as active or pending.
			popupList.Clear();
			queuePopupData = new Queue<Hashtable>();
			QueueSystem.Clear();
		}
		
		public SimplePopup ActivePopup
		{
			// The setter pushes a new top entry rather than replacing the current one.
			set{popupList.Add(value);}
			get{
				if(popupList.Count > 0) return popupList[popupList.Count-1];
				return null;
			}
		}

		public Hashtable QueuePopupData {
			get{
				// Every read removes an entry, so read it once per queued popup. Entries must be
				// enqueued in the same order the queue starts the popups.
				if(queuePopupData.Count>0) return queuePopupData.Dequeue();

				return null;
			}
		}
		
		public void RemoveActivePopup()
		{
			// Drops the top entry, whichever popup it is.
			if(popupList.Count > 0) popupList.RemoveAt(popupList.Count-1);
		}

		public void RemoveActivePopup(SimplePopup popup)
		{
			if(popupList.Contains(popup))
			{
				popupList.Remove(popup);
			}
		}
		/**
		*Get popup by PopupPrefab enum
		**/
		public GameObject GetPopupPrefab(PopupPrefab popup)
		{
			// The path comes from the enum name, so PopupPrefab.StorePopup loads
			// "Prefab/Popup/StorePopup". The result is null if the asset is missing or is not a
			// GameObject.
			return (Resources.Load("Prefab/Popup/"+popup.ToString())) as GameObject;
		}
		
		/**
		*Show popup from prefab and prevent show two popup at same time
		**/
		public SimplePopup ShowPopup(Hashtable parameters)
		{
			// Falls back to the manager's own transform when the scene has no PopupContainer.
			return ShowPopup(parameters, SceneInstance<PopupContainer>.Instance!=null?SceneInstance<PopupContainer>.Instance.transform:transform);
		}
		
		public SimplePopup ShowPopup(Hashtable parameters, Transform parent)
		{
			GameObject tempObject;
			tempObject = ReuseableObjectManager.Instantiate((GameObject)parameters[PopupProperty.Prefab], Vector3.zero, Quaternion.identity);
			tempObject.transform.SetParent(parent, false);
			tempObject.transform.localScale = Vector3.one;
			// Last sibling draws the popup above the others under the same parent.
			tempObject.transform.SetAsLastSibling();
			
			// Pushed before SetParameters and Show so that ActivePopup returns this new popup.
			popupList.Add(tempObject.GetComponent<SimplePopup>());
			ActivePopup.SetParameters(parameters);
			ActivePopup.Show();
			
			return ActivePopup;
		}
		
		/**
		*Spawn popup from prefab and add to queue
		**/
		public void AddPopupToQueueAndShow(Hashtable parameters)
		{
			AddPopupToQueueAndShow(parameters, SceneInstance<PopupContainer>.Instance!=null? SceneInstance<PopupContainer>.Instance.transform: transform);
		}
		
		public void AddPopupToQueueAndShow(Hashtable parameters, Transform parent)
		{
			
			GameObject tempObject = ReuseableObjectManager.Instantiate((GameObject)parameters[PopupProperty.Prefab],Vector3.zero, new Quaternion(0,0,0,0));
			tempObject.transform.SetParent(parent, false);
			tempObject.transform.localScale = Vector3.one;
			tempObject.transform.SetAsLastSibling();
			// Stays hidden until SimplePopup.QueueStart activates it.
			tempObject.SetActive(false);

			SimplePopup popup = tempObject.GetComponent<SimplePopup>();

			// Parameters are enqueued before the popup joins the queue, because QueueStart reads
			// them as soon as the popup starts.
			queuePopupData.Enqueue(parameters);
			QueueSystem.AddQueueWithExecution(popup);
		}

		public void ShowMessagePopup(string title, string desc)
		{
			Hashtable parameters = new Hashtable();
			parameters[PopupProperty.Prefab] = GetPopupPrefab(PopupPrefab.SimplePopup);
			parameters[PopupProperty.Title] = title;
			parameters[PopupProperty.Description] = desc;
			parameters[PopupProperty.ConfirmButton] = new ButtonFormat("txt_ok",
				null,SpriteAlignment.BottomCenter, false,new Vector3(0,100,0));
			ShowPopup(parameters);
		}

		public void ShowGemShopPopup()
		{
			Hashtable parameters = new Hashtable();
			parameters[PopupProperty.Prefab] = SceneInstance<PopupManager>.Instance.GetPopupPrefab(PopupPrefab.StorePopup);
			SceneInstance<PopupManager>.Instance.AddPopupToQueueAndShow(parameters);
		}

		public void NoInternetPopup()
		{
			Hashtable parameters = new Hashtable();
			parameters[PopupProperty.Prefab] = GetPopupPrefab(PopupPrefab.SimplePopup);
			parameters[PopupProperty.Title] = "txt_network_problem";
			parameters[PopupProperty.Description] = "txt_connection_fail";
			parameters[PopupProperty.ConfirmButton] = new ButtonFormat("txt_ok",
				null,SpriteAlignment.BottomCenter, false, new Vector3(0, 100, 0));
			ShowPopup(parameters);
		}

		public void UnstableInternetPopup()
		{
			Hashtable parameters = new Hashtable();
			parameters[PopupProperty.Prefab] = GetPopupPrefab(PopupPrefab.SimplePopup);
			parameters[PopupProperty.Title] = "txt_network_problem";
			parameters[PopupProperty.Description] = "txt_unstable_internet";
			parameters[PopupProperty.ConfirmButton] = new ButtonFormat("txt_ok",
				null,SpriteAlignment.BottomCenter, false, new Vector3(0, 100, 0));
			ShowPopup(parameters);
		}

		/// <summary>
		/// Quits the game popup.
		/// </summary>
		public void QuitGamePopup()
		{
			Hashtable parameters = new Hashtable();

			parameters[PopupProperty.Prefab] = GetPopupPrefab(PopupPrefab.SimplePopup);

			parameters[PopupProperty.Title] = "txt_quit_game";
			parameters[PopupProperty.Description] = "txt_quit_game_content";

			// "Yes" sits on the left at x +150, "No" on the right at x -150, both 100 units up.
			// Only "Yes" quits the application.
			parameters[PopupProperty.ConfirmButton] = new ButtonFormat(
				"txt_yes", 
				()=>Application.Quit() ,			
				SpriteAlignment.BottomLeft,
				false,
				new Vector3(150,100,0));
			parameters[PopupProperty.DismissButton] = new ButtonFormat(
				"txt_no",
				null,
				SpriteAlignment.BottomRight,
				false,
				new Vector3(-150,100,0));
			// Queued, so it waits behind popups already in the queue instead of showing at once.
			AddPopupToQueueAndShow(parameters);
		}

		public SimplePopup ShowLoadingPopup()
		{
			Hashtable parameters = new Hashtable();

			parameters[PopupProperty.Prefab] = GetPopupPrefab(PopupPrefab.LoadingPopup);

			return ShowPopup (parameters);
		}

		/// <summary>
		/// Shows the advance loading popup.
		/// </summary>
		/// <returns>The advance loading popup.</returns>
		/// <param name="condition">Condition.</param>
		/// <param name="timeoutCallback">Timeout callback. This will be called only when match timeout.</param>
		/// <param name="timeout">Timeout.</param>
		public SimplePopup ShowAdvanceLoadingPopup(ConditionResult condition, MethodVoid timeoutCallback, float timeout)
		{
			SimplePopup popup = ShowLoadingPopup ();
			// The condition is polled every 0.2 seconds.
			StartCoroutine(LoadingPopupListener(condition,timeoutCallback,timeout,0.2f,popup));
			return popup;
		}

		public void ShowAdvanceLoadingPopup(ConditionResult condition, float timeout)
		{
			ShowAdvanceLoadingPopup (condition, null, timeout);
		}

		/// <summary>
		/// Shows the math gate popup. This will be triggered if age is not valid
		/// </summary>
		/// <param name="action">Action.</param>
		public void ShowMathGatePopup(UnityAction action)
		{
			Hashtable parameters = new Hashtable();
			// The plain "callback" key is not a PopupProperty, so the math gate popup must read
			// this exact key.
			parameters["callback"] = action;
            parameters[PopupProperty.Prefab] = SceneInstance<PopupManager>.Instance.GetPopupPrefab(PopupPrefab.MathGatePopup);
			ShowPopup(parameters);
		}

		/// <summary>
		/// Handles the show math gate popup. Action only be triggered when age is valid
		/// </summary>
		/// <param name="action">Action.</param>
		public void HandleShowMathGatePopup(UnityAction action)
		{
			// With a valid age the action runs straight away and no popup is shown.
			if (!PluginWrapper.Instance.IsValidAge)
			{
				ShowMathGatePopup (action);
				return;
			}

			action.Invoke();
		}

		/// <summary>
		/// The condition is first checked after one period, not at once. The popup is closed
		/// whether or not the condition passes, and timeoutCallback runs only if it never passes.
		/// With a timeout of zero or less, no check runs and the timeout path is taken at once.
		/// </summary>
		protected IEnumerator LoadingPopupListener(ConditionResult condition, MethodVoid timeoutCallback, float timeout, float checkPeriod, SimplePopup targetPopup)
		{
			float time = 0;
			bool isTimeout = true;
			while(timeout > time)
			{
				yield return new WaitForSeconds(checkPeriod);
				time += checkPeriod;
				if(condition())
				{
					isTimeout = false;
					break;
				}
			}
			if(targetPopup != null)
			{
				targetPopup.Close();
			}
			if(isTimeout && timeoutCallback != null)
			{
				timeoutCallback();
			}
		}

	}
}
