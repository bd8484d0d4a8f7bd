/*
 * Popup that sells the ad-removal unlock: Open loads the store item by item_id and shows its
 * price, OnBuyNoAdsItem starts the billing purchase, and the completion callback sets the unlock,
 * saves, and closes the popup after a success message.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreNoAdsPanel : CommonPopupPanel
{
    public StoreItem storeItem;
    public int default_local_price;
    public int item_id;
    public Text price_text;

    public GameObject restoreButton;
    
    public void Open()
    {
        // Open must run before OnBuyNoAdsItem, which reads storeItem.sku.
        storeItem = DataManager.instance.storeDataManager.GetData(item_id);

        // This dollar price is the fallback and is replaced by the localized price when the loaded
        // inventory lists a matching SKU.
        string price = "$" + storeItem.price_value;

        if (AndroidInAppPurchaseManager.Client.IsInventoryLoaded)
        {
            EFDebug.Log("StoreNoAdsPanel : IsInventoryLoaded - true");
            foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                if (storeItem.sku == product.SKU)
                {
                    EFDebug.Log("StoreNoAdsPanel : price - " + product.LocalizedPrice);
                    price = product.LocalizedPrice;
                    break;
                }
            }
        }
        else
        {
            EFDebug.Log("StoreNoAdsPanel : IsInventoryLoaded - false");
        }

        restoreButton.SetActive(false);
        price_text.text = price + "";
    }

    public void OnBuyNoAdsItem()
    {
        string sku = storeItem.sku;
        BillingManager.PurchaseItem(item_id, default_local_price, sku, OnBuyComplete);
    }

    void OnBuyComplete()
    {
        DataManager.instance.userData.unlock_no_ads = true;

        AnalyticsManager.instance.SendEvent("Store", "BuyNoAds", "");
        CloudSaveManager.instance.SaveGame();

		// The panel is destroyed only from the message popup's callback, not right after the
		// purchase completes.
		GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("REMOVE_ADS_SUCCESS"), () => {
            OnClosePanel();
        });
    }

    public void OnClosePanel()
    {
        DestroyPopup();
    }

    public void OpenComplete()
    {

    }

    public void CloseComplete()
    {

    }
}
