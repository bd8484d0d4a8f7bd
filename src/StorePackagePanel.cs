/*
 * Sells and restores two fixed bundles, a starter package and an all-in-one package. Open rebuilds
 * both package definitions, fills each price label from the loaded Android inventory when a
 * product with that SKU exists, otherwise uses the list price with a currency sign in front, and
 * marks bought packages Sold Out. The buy methods refuse packages already owned, then pass the
 * item id, integer price and SKU to BillingManager with a callback that applies the package and
 * closes the panel. The restore callback matches product identifiers against the fixed SKUs and
 * applies each package once, guarded by the purchase flags in the user data.
 */
using UnityEngine;
using SA.IOSNative.StoreKit;
using UnityEngine.UI;
using System;
using static DataType;

public class StorePackagePanel : MonoBehaviour
{

    public Text _starterPackagePrice;
    public Text _allInOnePackagePrice;

    /// <summary>
    /// Open replaces these with new definitions, so inspector values matter only before Open has
    /// run.
    /// </summary>
    public PackageInfo _starterPackage;
    public PackageInfo _allInOnePackage;

    public void OnRestorePurchasesComplete()
    {
        GameManager.instance.LockScreenClear();
        Debug.Log("------------------------------------");
        Debug.Log("OnRestorePurchasesComplete");
        GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("PACKAGE_RESTORE_DESCRIPTION_2"));
        Close();
    }

    public void OnRestorePurchase(PurchaseResult purchaseResult)
    {
        Debug.Log("OnRestorePurchase : " + purchaseResult.ProductIdentifier);
        // Identifiers are compared against the SKUs, which are the same for Android and iOS here.
        if (purchaseResult.ProductIdentifier.Equals("package_05000"))
        {
            if (!DataManager.instance.userData.is_starter_package_purchased)
            {
                // The flag is set before the package is applied, so a repeated restore event for
                // the same product grants nothing a second time.
                DataManager.instance.userData.is_starter_package_purchased = true;
                DataManager.instance.userData.ApplyPackage(_starterPackage, false);
            }
        }
        else if (purchaseResult.ProductIdentifier.Equals("package_30000"))
        {
            if (!DataManager.instance.userData.is_all_in_one_package_purchased)
            {
                DataManager.instance.userData.is_all_in_one_package_purchased = true;
                DataManager.instance.userData.ApplyPackage(_allInOnePackage, false);
            }
        }
    }

    public void BuyStarterPackage()
    {
        if (DataManager.instance.userData.is_starter_package_purchased) return;

        // The price string goes through Convert.ToInt32, so "5500" becomes 5500, and a non-numeric
        // price would throw.
        BillingManager.PurchasePackageItem(false, true, _starterPackage.itemId, System.Convert.ToInt32(_starterPackage.price), _starterPackage.sku, OnCompleteBuyStarterPackage);
    }

    public void OnCompleteBuyStarterPackage()
    {
        // Calls ApplyPackage with its default second argument, while the restore path passes
        // false.
        DataManager.instance.userData.ApplyPackage(_starterPackage);
        Close();
    }

    public void BuyAllInOnePackage()
    {
        if (DataManager.instance.userData.is_all_in_one_package_purchased) return;

        BillingManager.PurchasePackageItem(true, false, _allInOnePackage.itemId, System.Convert.ToInt32(_allInOnePackage.price), _allInOnePackage.sku, OnCompleteBuyAllInOnePackage);
    }

    public void OnCompleteBuyAllInOnePackage()
    {
        DataManager.instance.userData.ApplyPackage(_allInOnePackage);
        Close();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        _starterPackage = new StarterPackageInfo();
        _allInOnePackage = new AllInOnePackageInfo();

        if (AndroidInAppPurchaseManager.Client.IsInventoryLoaded)
        {
            // The labels are cleared first so the IsNullOrEmpty checks keep only the first product
            // that matches each SKU.
            _starterPackagePrice.text = string.Empty;
            _allInOnePackagePrice.text = string.Empty;
            foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                Debug.Log("sku : " + product.SKU + " local price : " + product.LocalizedPrice);
                if (product.SKU == _starterPackage.sku && string.IsNullOrEmpty(_starterPackagePrice.text))
                {
                    _starterPackagePrice.text = product.LocalizedPrice;
                }
                if (product.SKU == _allInOnePackage.sku && string.IsNullOrEmpty(_allInOnePackagePrice.text))
                {
                    _allInOnePackagePrice.text = product.LocalizedPrice;
                }
            }

            // If a package's SKU is not in the inventory, its label falls back to the list price
            // with a currency sign, for example 5500 for the starter package.
            if (string.IsNullOrEmpty(_starterPackagePrice.text))
            {
                _starterPackagePrice.text = "￦" + _starterPackage.price;
            }

            if (string.IsNullOrEmpty(_allInOnePackagePrice.text))
            {
                _allInOnePackagePrice.text = "￦" + _allInOnePackage.price;
            }
        }
        else
        {
            _starterPackagePrice.text = "￦" + _starterPackage.price;
            _allInOnePackagePrice.text = "￦" + _allInOnePackage.price;
        }

        // Sold Out is checked last, so it overrides both the store price and the fallback price.
        if (DataManager.instance.userData.is_all_in_one_package_purchased)
        {
            _allInOnePackagePrice.text = "Sold Out";
        }
        if (DataManager.instance.userData.is_starter_package_purchased)
        {
            _starterPackagePrice.text = "Sold Out";
        }
    }

    void ActionRetrieveProductsFinished(BillingResult result)
    {
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnOK()
    {
        Close();
    }

    public void OpenComplete()
    {

    }

    public void CloseComplete()
    {

    }

}


[Serializable]
public class PackageInfo
{
    public int itemId;
    public PackageItem[] items;
    public string price;
    public string android_sku;
    public string ios_sku;

    /// <summary>
    /// Always returns the Android SKU; this property never reads ios_sku.
    /// </summary>
    public string sku
    {
        get
        {
            return android_sku;
        }
    }
}

/// <summary>
/// Starter bundle: item id 101, list price 5500, with the no-ads item, character 3 and 1000 fish.
/// </summary>
public class StarterPackageInfo : PackageInfo
{
    public StarterPackageInfo()
    {
        this.itemId = 101;
        this.items = new PackageItem[]
        {
            new PackageItem(DataType.Item.NO_ADS_ITEM, 0),
            new PackageItem(DataType.Item.CHARACTER, 3),
            new PackageItem(DataType.Item.FISH, 1000)
        };
        this.price = "5500";
        this.android_sku = "package_05000";
        this.ios_sku = "package_05000";
    }
}

/// <summary>
/// All-in-one bundle: item id 102, list price 33000, with the no-ads item, characters 2 through 6
/// and 3000 fish.
/// </summary>
public class AllInOnePackageInfo : PackageInfo
{
    public AllInOnePackageInfo()
    {
        this.itemId = 102;
        this.items = new PackageItem[]
        {
            new PackageItem(DataType.Item.NO_ADS_ITEM, 0),
            new PackageItem(DataType.Item.CHARACTER, 2),
            new PackageItem(DataType.Item.CHARACTER, 3),
            new PackageItem(DataType.Item.CHARACTER, 4),
            new PackageItem(DataType.Item.CHARACTER, 5),
            new PackageItem(DataType.Item.CHARACTER, 6),
            new PackageItem(DataType.Item.FISH, 3000)
        };
        this.price = "33000";
        this.android_sku = "package_30000";
        this.ios_sku = "package_30000";
    }
}


[Serializable]
public class PackageItem
{
    /// <summary>
    /// itemValue holds the number paired with this kind, such as 1000 with FISH or 3 with
    /// CHARACTER.
    /// </summary>
    public DataType.Item itemType;
    public int itemValue;

    public PackageItem() { }

    public PackageItem(DataType.Item _itemType, int _itemValue)
    {
        itemType = _itemType;
        itemValue = _itemValue;
    }
}
