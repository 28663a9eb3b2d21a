// Stands in for the billing service's completed purchase (Unibill).

/// <summary>
/// A completed purchase of one item.
/// </summary>
public class PurchaseEvent
{
    public PurchaseEvent(PurchasableItem purchasedItem)
    {
        PurchasedItem = purchasedItem;
    }

    public PurchasableItem PurchasedItem { get; private set; }
}
