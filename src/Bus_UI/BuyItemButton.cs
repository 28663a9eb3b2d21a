/*
 * On click, plays the click sound and then asks the purchase manager to buy the pack chosen in the
 * inspector through purchaseID.
 */
using UnityEngine;

namespace Bus_UI
{
    public class BuyItemButton : OverrideButton
    {
        [SerializeField] private UnibillManager.PurchasableItemEnum purchaseID;
        
        protected override void ButtonClick()
        {
            base.ButtonClick();
            
            Singleton<UnibillManager>.Instance.BuyPack(purchaseID);
        }
    }
}
