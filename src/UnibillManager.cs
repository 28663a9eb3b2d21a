/*
 * Connects the game to the in-app billing library. On Start it survives scene loads, checks for
 * the inventory resource, hooks the billing callbacks, initialises the biller and caches the
 * purchasable items. BuyPack maps a game enum value to an index into that cached array and starts
 * a purchase. When the completion callback fires, onPurchased matches the bought item's name to
 * grant gold, disable ads or unlock all buses, then sends an analytics hit and saves level data.
 * The cancel, failure, ready and restore callbacks are hooked but do nothing.
 */
using System;
using UnityEngine;

public class UnibillManager : Singleton<UnibillManager>
{
    /// <summary>
    /// Holds the enumerator for each item avaible in game to buy
    /// </summary>
    public enum PurchasableItemEnum
    {
        /// <summary>
        /// None has no case in BuyPack, so passing it starts no purchase.
        /// </summary>
        None,
        
        Gold1500,
        Gold4500,
        Gold17500,
        Gold50000,
        Gold200000,
        Gold750000,
        
        NO_ADS,
        BUY_ALL_BUSSES,
    }
    
    /// <summary>
    /// The array that holds the inventory items.
    /// </summary>
    private static PurchasableItem[] items;
    
    private void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Without the inventory resource the manager disables itself and returns before
        // subscribing, initialising or filling items.
        if(Resources.Load("unibillInventory.json") == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
            
            return;
        }
        
        // Handlers are attached before Initialise is called, so any callback it raises already has
        // a listener.
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        
        Unibiller.Initialise();
        
        // The order of this array defines the indices that BuyPack(int) uses.
        items = Unibiller.AllPurchasableItems;
    }
    
    private void onBillerReady(UnibillState state)
    {
        
    }

    private void onTransactionsRestored(bool success)
    {

    }

    /// <summary>
    /// Handles the received event when a item is purchased
    /// </summary>
    /// <param name="e"></param>
    private void onPurchased(PurchaseEvent e)
    {
        // The buy sound plays for every completed purchase, even one whose name matches no branch
        // below.
        Singleton<AudioManager>.Instance.PlayBuySound();
        
        // Stays "Unknown" when no branch below sets it, and that is what the analytics hit and the
        // log then report.
        string _thePurchase = "Unknown";

        //change here for the correct item
        if (e.PurchasedItem.name.Contains("pack_1"))
        {
            // Each gold pack adds its amount to the saved money; for example, a pack_2 purchase
            // raises 1000 to 5500.
            Singleton<SaveScore>.Instance.Money += 1500;
            _thePurchase = UnibillManager.PurchasableItemEnum.Gold1500.ToString();
        }

        else if (e.PurchasedItem.name.Contains("pack_2"))
        {
            Singleton<SaveScore>.Instance.Money += 4500;
            _thePurchase = UnibillManager.PurchasableItemEnum.Gold4500.ToString();
        }

        else if (e.PurchasedItem.name.Contains("pack_3"))
        {
            Singleton<SaveScore>.Instance.Money += 17500;
            _thePurchase = UnibillManager.PurchasableItemEnum.Gold17500.ToString();
        }

        else if (e.PurchasedItem.name.Contains("pack_4"))
        {
            Singleton<SaveScore>.Instance.Money += 50000;
            _thePurchase = UnibillManager.PurchasableItemEnum.Gold50000.ToString();
        }

        else if (e.PurchasedItem.name.Contains("pack_5"))
        {
            Singleton<SaveScore>.Instance.Money += 200000;
            _thePurchase = UnibillManager.PurchasableItemEnum.Gold200000.ToString();
        }

        else if (e.PurchasedItem.name.Contains("pack_6"))
        {
            Singleton<SaveScore>.Instance.Money += 750000;
            _thePurchase = UnibillManager.PurchasableItemEnum.Gold750000.ToString();
        }

        else if (e.PurchasedItem.name.Contains("pack_7"))
        {
            // This pack sets the saved DisableAds flag instead of adding money.
            Singleton<SaveScore>.Instance.DisableAds = true;
            _thePurchase = UnibillManager.PurchasableItemEnum.NO_ADS.ToString();
        }

        else if (e.PurchasedItem.name.Contains("pack_8"))
        {
        }
        else if (e.PurchasedItem.name.Contains("pack_9"))
        {
            // Unlocks every bus entry held by the switcher, then calls SaveCustomizationData to
            // store the change.
            foreach (CarCustomization bus in Singleton<BusTaxiSwitcher>.Instance.CarDataBus)
            {
                bus.Unlocked = true;
            }
            Singleton<SaveScore>.Instance.SaveCustomizationData();
            _thePurchase = UnibillManager.PurchasableItemEnum.BUY_ALL_BUSSES.ToString();
        }
        else if (e.PurchasedItem.name.Contains("pack_10"))
        {

        }

        // The analytics event and the log both use the name resolved above.
        Analytics.gua.sendEventHit("Shop","Level Pack "+_thePurchase, "Bought Level Pack" , 1);
        Debug.Log("Level Pack "+_thePurchase);
        
        // Level data is saved after every completed purchase, whichever branch ran.
        Singleton<SaveScore>.Instance.SaveLevelData();
    }

    /// <summary>
    /// Handles the received event when a item is canceled
    /// </summary>
    /// <param name="item"></param>
    private void onCancelled(PurchasableItem item)
    {

    }

    /// <summary>
    /// Handles the received event when a purchase failed
    /// </summary>
    /// <param name="item"></param>
    private void onFailed(PurchasableItem item)
    {

    }

    /// <summary>
    /// Sort your code by what Boughtpack you want
    /// </summary>
    /// <param name="boughtPack"></param>
    public void BuyPack(PurchasableItemEnum boughtPack)
    {
        // Maps each enum value to an index into items. For example, NO_ADS goes to index 6, while
        // BUY_ALL_BUSSES skips index 7 and goes to 8.
        switch (boughtPack)
        {
            case PurchasableItemEnum.Gold1500:
                BuyPack(0);
                break;
            
            case PurchasableItemEnum.Gold4500:
                BuyPack(1);
                break;
                
            case PurchasableItemEnum.Gold17500:
                BuyPack(2);
                break;

            case PurchasableItemEnum.Gold50000:
                BuyPack(3);
                break;
                
            case PurchasableItemEnum.Gold200000:
                BuyPack(4);
                break;
                
            case PurchasableItemEnum.Gold750000:
                BuyPack(5);
                break;

            case PurchasableItemEnum.NO_ADS:
                BuyPack(6);
                break;
                
            case PurchasableItemEnum.BUY_ALL_BUSSES:
                BuyPack(8);
                break;
        }
    }

    /// <summary>
    /// Start buying a certain item based on the array index
    /// </summary>
    /// <param name="number"></param>
    public void BuyPack( int number )
    {
        // The logged name is the enum value one above the index, so index 0 logs Gold1500 and
        // index 6 logs NO_ADS.
        Analytics.gua.sendEventHit("Shop","Level Pack "+((PurchasableItemEnum)number+1), "Click Level Pack" , 1);
        Debug.Log("Level Pack "+((PurchasableItemEnum)number+1));

        // An index outside the cached array logs a warning instead of starting a purchase.
        if (number >= 0 && number < items.Length)
        {
            Unibiller.initiatePurchase(items[number],String.Empty);
        }
        
        else
        {
            Debug.LogWarning("The item array doesnt have any items with index "+(number-1));
        }
    }
}
