/*
 * Scene-wide access point; Awake registers the instance so that Instance needs no scene search.
 */
using UnityEngine;

public class PopupContainer : SceneInstance<PopupContainer>
{
	private void Awake()
	{
		instance = this;
	}
}
