using CalviNor;
using UnityEngine;

/// <summary>
/// A bundle on sale, shown and bought through its shop row. Its parameters hold the bundle's shop
/// item id as "id".
/// </summary>
public class BundlePopup : SimplePopup
{
    [SerializeField] protected ShopCell bundleCell;

    protected override void InitPopup()
    {
        base.InitPopup();
        bundleCell.SetId((int)parameters["id"]);
        bundleCell.UpdateInformations();
    }
}
