/*
 * Drives one igloo skin entry in the shop. On Awake it loads the skin record for itemID and shows
 * the used check, the bought or unbought frame, the prices and the level lock. A tap on a bought
 * skin toggles it in use. A tap on an unbought skin, once the igloo level allows it, asks
 * ShopIgloo to open a buy popup, and the result comes back through CB_Buy. Before a skin is
 * toggled, ShopIgloo clears the used flag on every node of the same part, and each change is saved
 * through userData.SaveUserData.
 */
using UnityEngine;
using UnityEngine.UI;

public class IglooSkinNode : MonoBehaviour
{

    public IglooSkin skinData;
    public GameObject iconPriceFish;
    public Text textPriceFish;
    public GameObject iconPriceIce;
    public Text textPriceIce;
    public GameObject imgLock;
    public GameObject EdgeNotBuy;
    public GameObject EdgeBuy;
    public GameObject CheckUsed;

    public int itemID;
    public ShopIgloo shop;


    public void Awake()
    {
        SetData(itemID);
    }

    void SetData(int itemID)
    {
        // itemID is used as a direct index into skin_list, so it must be a valid position in that
        // list.
        skinData = DataManager.instance.iglooDataManager.skin_list[itemID];

        if (skinData == null)
        {
            EFDebug.LogError("Not Found iglooItem : " + itemID);
            return;
        }

        SetUse(skinData.used);
        SetPurchase(skinData.purchased);

            int curIgloo = DataManager.instance.userData.igluLevel.GetValue();
            // Lock rule: with iglooLevel 5 the lock shows while the current level is 3 (4 > 3) and
            // hides from level 4 on. OnButton applies the same test before buying.
            if (skinData.iglooLevel - 1 > curIgloo)
            {
                imgLock.SetActive(true);
            }
            else
            {
                imgLock.SetActive(false);
            }
        
    }

    public void SetUse(bool isUse)
    {
        if (isUse)
        {
            CheckUsed.SetActive(true);
        }
        else
        {
            CheckUsed.SetActive(false);
        }
    }

    public void SetPurchase(bool isPurchase)
    {
        // The frame and price icons follow skinData.purchased, and a bought skin hides both
        // prices.
        if(skinData.purchased)
        {
            EdgeNotBuy.SetActive(false);
            EdgeBuy.SetActive(true);
            iconPriceIce.SetActive(false);
            iconPriceFish.SetActive(false);
        }
        else
        {
            EdgeNotBuy.SetActive(true);
            EdgeBuy.SetActive(false);
            // Each currency icon appears only for a positive price, so a skin priced in one
            // currency shows just that icon and a skin with both prices shows both.
            if(skinData.priceIce > 0)
            {
                iconPriceIce.SetActive(true);
                textPriceIce.text = skinData.priceIce + "";
            }
            else
            {
                iconPriceIce.SetActive(false);
            }

            if (skinData.priceFish > 0)
            {
                iconPriceFish.SetActive(true);
                textPriceFish.text = skinData.priceFish + "";
            }
            else
            {
                iconPriceFish.SetActive(false);
            }
        }
    }

    public void OnButton()
    {
       // 구입! 사용, 비사용 선택 가능
        if (skinData.purchased)
        {
            // The old state is read before SetUnUsePart, which sets used to false on every node of
            // this part, this one included when it is in the shop's list. The toggle then turns a
            // used skin off, or makes an unused skin the only used one of its part among those
            // nodes.
            bool isUse = skinData.used;
            shop.SetUnUsePart(skinData.part);
            if(isUse)
            {
                skinData.used = false;
            }
            else
            {
                skinData.used = true;
            }

            SetUse(skinData.used);
            DataManager.instance.userData.SaveUserData();
        }
        else
        {
            // 구매 조건을 체크한다.
            int curIgloo = DataManager.instance.userData.igluLevel.GetValue();
                // This is the same level test as the lock icon; a skin above the level only shows
                // a system popup naming the level it needs.
                if (skinData.iglooLevel - 1 > curIgloo)
                {
                    GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("NEED_IGLOO_2") + "\n Lv " + skinData.iglooLevel);
                    return;
                }
            
            ShowBuyPopup();
        }
    }

    public void ShowBuyPopup() {
        // The node's own Image sprite is passed as the preview, and CB_Buy receives the popup's
        // result.
        shop.ShowBuyPopup( skinData, GetComponent<Image>().sprite, CB_Buy );
    }
    
    /// <summary>
    /// On failure nothing changes. On success the skin is marked bought and its frame is refreshed,
    /// then it goes through the same part-wide toggle as OnButton, followed by the save.
    /// </summary>
    public void CB_Buy( bool isSucc )
    {
        if( isSucc ) {
            skinData.purchased = true;
            SetPurchase( skinData.purchased );
            bool isUse = skinData.used;
            shop.SetUnUsePart( skinData.part );
            if( isUse ) {
                skinData.used = false;
            } else {
                skinData.used = true;
            }

            SetUse( skinData.used );
            DataManager.instance.userData.SaveUserData();
        }
        
    }
}
