// Stands in for the billing service's item (Unibill).

/// <summary>
/// An item of the store's inventory, known by its name.
/// </summary>
public class PurchasableItem
{
    public readonly string name;

    public PurchasableItem(string name)
    {
        this.name = name;
    }
}
