// Stands in for the billing service (Unibill): reads the inventory the game ships and answers
// every purchase unpaid, unless a test has approved the next one.
using System;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The store: its events tell the game how a purchase went.
/// </summary>
public static class Unibiller
{
    private static bool nextPurchaseApproved;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static PurchasableItem[] AllPurchasableItems { get; private set; }

    /// <summary>
    /// Reads the item names of Resources/unibillInventory.json, then reports ready.
    /// </summary>
    public static void Initialise()
    {
        TextAsset inventory = (TextAsset)Resources.Load("unibillInventory.json");
        AllPurchasableItems = Array.ConvertAll(JsonSerializer.Deserialize<string[]>(inventory.text), name => new PurchasableItem(name));
        Debug.Log("Unibiller: ready with " + AllPurchasableItems.Length + " items");
        Raise(onBillerReady, UnibillState.SUCCESS);
    }

    /// <summary>
    /// Lets the next purchase complete; only tests call it, standing in for a paying player.
    /// </summary>
    public static void ApproveNextPurchase()
    {
        nextPurchaseApproved = true;
    }

    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        if (nextPurchaseApproved)
        {
            nextPurchaseApproved = false;
            Debug.Log("Unibiller: " + item.name + " paid");
            Raise(onPurchaseCompleteEvent, new PurchaseEvent(item));
        }
        else
        {
            Debug.Log("Unibiller: " + item.name + " unpaid, purchase failed");
            Raise(onPurchaseFailed, item);
        }
    }

    /// <summary>
    /// Calls the handlers, skipping those of destroyed objects: the game's manager subscribes
    /// and never unsubscribes, so a world cleared between tests would otherwise be paid again.
    /// </summary>
    private static void Raise<T>(Action<T> handlers, T argument)
    {
        foreach (Action<T> handler in handlers.GetInvocationList())
        {
            if (!(handler.Target is UnityEngine.Object owner) || owner != null)
            {
                handler(argument);
            }
        }
    }
}
