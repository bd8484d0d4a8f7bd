/*
 * Store button for a fish bundle: OnStart fills the price and quantity labels, and OnBuyProduct
 * credits the bundle and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreButtonFish : StoreButton
{

    public Text _storePrice;
    public Text _number;

    public override void OnStart()
    {
        if (_storePrice != null)
        {
            _storePrice.text = string.Empty;

            if (storeItem != null)
            {
                // The item's dollar price is the fallback; it is replaced by the localized price
                // when the loaded Android inventory holds a product with the same SKU.
                string price = "$" + storeItem.price_value;
                if (AndroidInAppPurchaseManager.Client.IsInventoryLoaded)
                {
                    foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
                    {
                        if (storeItem.sku == product.SKU)
                        {
                            price = product.LocalizedPrice;
                            break;
                        }
                    }
                }
                
                _storePrice.text = price;
            }
        }
        if (_number != null)
        {
            _number.text = string.Empty;

            if (storeItem != null)
            {
                _number.text = "X" + storeItem.value;
            }
        }
    }

    public override void OnBuyProduct()
    {
        EFDebug.Log("StoreButtonFish: OnBuyProduct() - OK");
        EFDebug.Log("StoreButtonFish: OnBuyProduct() - TYPE = " + storeItem.item_type);
        EFDebug.Log("StoreButtonFish: OnBuyProduct() - ID = " + storeItem.store_item_id);

        // Applies the item, saves both the fish and ice balances, refreshes the top bar, then logs
        // the purchase and starts a cloud save.
        DataManager.instance.userData.ApplyItem(storeItem as StoreItem);
        DataManager.instance.userData.fish.Save();
        DataManager.instance.userData.ice.Save();
        ButtonInfo.instance.top.UpdateTopValueAll();

        AnalyticsManager.instance.SendEvent("Store", "BuyFish", "" + storeItem.value);
        CloudSaveManager.instance.SaveGame();
    }

}
