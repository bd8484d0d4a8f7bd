/*
 * Store button for the ad-removal unlock: it hides itself whenever the unlock flag is set, fills
 * its price label, and on purchase sets the flag and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreButtonNoAds : StoreButton
{

    public Text _storePrice;

    public override void OnStart()
    {
        if (DataManager.instance.userData.unlock_no_ads)
        {
            this.gameObject.SetActive(false);
        }

        if (_storePrice != null)
        {
            _storePrice.text = string.Empty;
            // Starts with the dollar price and switches to the localized store price when the
            // inventory is loaded and contains this SKU.
            _storePrice.text = "$" + (storeItem as StoreItem).price_value;

            if (AndroidInAppPurchaseManager.Client.IsInventoryLoaded)
            {
                EFDebug.Log("StoreNoAdsPanel : IsInventoryLoaded - true");
				foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
				{
					if (storeItem.sku == product.SKU)
					{
                        EFDebug.Log("StoreNoAdsPanel : price - " + product.LocalizedPrice);
						_storePrice.text = product.LocalizedPrice;
						break;
					}
				}
            }
        }


    }

    /// <summary>
    /// Checks every frame, so the button disappears as soon as the unlock flag becomes true,
    /// whatever sets it.
    /// </summary>
    public void Update()
    {
        if (DataManager.instance.userData.unlock_no_ads)
        {
            this.gameObject.SetActive(false);
        }
    }

    public override void OnBuyProduct()
    {
        EFDebug.Log("StoreButtonFish: OnBuyProduct() - OK");
        EFDebug.Log("StoreButtonFish: OnBuyProduct() - TYPE = " + storeItem.item_type);
        EFDebug.Log("StoreButtonFish: OnBuyProduct() - ID = " + storeItem.store_item_id);

        DataManager.instance.userData.unlock_no_ads = true;

        AnalyticsManager.instance.SendEvent("Store", "BuyNoAds", "");
        CloudSaveManager.instance.SaveGame();

        this.gameObject.SetActive(false);
    }

}
