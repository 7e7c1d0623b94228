/*
 * A table cell with no row data to show; its click handler queues and opens the customization
 * popup through the popup manager.
 */
using System.Collections;

public class CustomizationCell : GameTableViewCell
{
    public override void UpdateProgressiveInformations()
    {
    }

    public override void UpdateInformations()
    {
    }

    public void OnClick()
    {
        var data = new Hashtable();
        data[PopupProperty.Prefab] = SceneInstance<CalviNor.PopupManager>.Instance.GetPopupPrefab(PopupPrefab.CustomizationPopup);
        SceneInstance<CalviNor.PopupManager>.Instance.AddPopupToQueueAndShow(data);
    }
}
