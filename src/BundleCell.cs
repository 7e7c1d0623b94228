/// <summary>
/// The shop's row for a bundle on sale: the bundle's shop item.
/// </summary>
public class BundleCell : ShopCell
{
    private int bundleId;

    public int BundleId
    {
        get { return bundleId; }
        set
        {
            bundleId = value;
            SetId(value);
        }
    }
}
