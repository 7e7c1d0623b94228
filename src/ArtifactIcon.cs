/*
 * Shows one artifact's frame, icon and lock overlay. On click it records its id as the selected
 * artifact, then fires the assigned event. SetIcon has to run first, because UpdateStatus does
 * nothing while id is still -1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class ArtifactIcon : MonoBehaviour
{
    [SerializeField]
    protected Image icon;
    [SerializeField]
    protected GameObject lockImage;
    [SerializeField]
    protected Image frame;
    public UnityEvent ButtonAction;
    /// <summary>
    /// -1 means no artifact has been assigned yet, so OnClick before SetIcon writes -1 as the
    /// selection.
    /// </summary>
    protected int id = -1;
    public void SetIcon(ArtifactData data)
    {
        id = data.Id;
        frame.sprite = ArtifactTableView.Sprites.GetSpriteByName(DataCenter.ArtifactRarityDic[data.Rarity].UIFrame);
        icon.sprite = ArtifactTableView.Sprites.GetSpriteByName(data.IconName);
        // The lock stays visible while the saved level is 0 or less.
        lockImage.SetActive(GameSave.GetArtifactLevel(id) <= 0);
    }

    public void UpdateStatus()
    {
        if(id != -1)
        {
            lockImage.SetActive(GameSave.GetArtifactLevel(id) <= 0);
        }
    }

    public void OnClick()
    {
        ArtifactListPopup.SelectedArtifactId = id;
        if (ButtonAction != null)
        {
            ButtonAction.Invoke();
        }
    }
}
