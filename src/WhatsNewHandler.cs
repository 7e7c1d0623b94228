/*
 * Queues the what's-new popup when PluginWrapper's news version is higher than the saved one and
 * GameSave.GeneralTutorial is -1. The check runs at Start and on the first artifact purchase, in
 * both cases only while the network is reachable.
 */
using CalviNor;
using System.Collections;
using UnityEngine;

public class WhatsNewHandler : MonoBehaviour 
{
	public static WhatsNewHandler Instance;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means a disabled handler ignores
		// purchases.
		ActionController.OnArtifactPurchased += OnArtifactPurchased;
	}

	void OnDisable()
	{
		ActionController.OnArtifactPurchased -= OnArtifactPurchased;
	}

	void Start () 
	{
        if (AppDataManager.IsNetworkReachable)
        {
            CheckAndDisplayWhatsNewPopup();
        }
    }

	public void CheckAndDisplayWhatsNewPopup()
	{
		if (PluginWrapper.Instance.NewsVersionNum > GameSave.NewsVersion && GameSave.GeneralTutorial == -1)
		{
			Hashtable data = new Hashtable();

			data[PopupProperty.Prefab] = PopupManager.Instance.GetPopupPrefab(PopupPrefab.WhatsNewPopup);

			PopupManager.Instance.AddPopupToQueueAndShow(data);
		}
	}

	void OnArtifactPurchased(int id)
	{
		if(GameSave.FirstTimePurchaseArtifact)
		{
			if (AppDataManager.IsNetworkReachable)
			{
				CheckAndDisplayWhatsNewPopup();
			}

			// The flag clears even when offline, so a purchase triggers the check at most once.
			GameSave.FirstTimePurchaseArtifact = false;
		}
	}
}
