/*
 * Store button that sells or selects one hero. UpdateStoreButton shows the price banner for a hero
 * the player does not own, or for an owned hero a check mark if it is the hero in use. Clicking an
 * owned hero selects it; otherwise a confirm popup leads to CharacterBuy, which spends fish, adds
 * the hero and selects it. Selection goes through the shared StoreHeroChoice, which clears the
 * listed buttons' check marks first, then writes the chosen hero to Global and saves the
 * inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using static DataType;

public class StoreButtonHero : StoreButton
{

    public HeroType heroType;
    public StoreHeroChoice heroChoice;

    /// <summary>
    /// Ownership cached by the last UpdateStoreButton or purchase; OnClickButton branches on it.
    /// </summary>
    private bool isAlreadyBuy;
    public GameObject imgBanner;
    public GameObject iconCheck;
    public Text priceTag;

    public GameObject guide;
    public GameObject btnGuideBuy;
    public GameObject btnGuideCancel;

    void Start()
    {
        base.Start();
        UpdateStoreButton();
    }

    public override void UpdateStoreButton()
    {
        base.UpdateStoreButton();

        isAlreadyBuy = DataManager.instance.userData.characterInven.IsAlready(heroType);
        if (isAlreadyBuy)
        {
            imgBanner.SetActive(false);
            priceTag.gameObject.SetActive(false);

			// The guide buttons are hidden only when a guide object is assigned.
			if (guide != null)
			{
				btnGuideBuy.SetActive (false);
				btnGuideCancel.SetActive (false);
			}

            if (Global.instance.characterType == heroType)
            {
                SelectHero(true);
            }
            else
            {
                SelectHero(false);
            }
        }
        else
        {
            imgBanner.SetActive(true);
            priceTag.gameObject.SetActive(true);

            // The label shows price_value cast to int, so any fractional part is dropped.
            priceTag.text = (int)(storeItem as StoreItem).price_value + "";
            iconCheck.SetActive(false);
        }
    }

    public void OnClickButton()
    {
        if (isAlreadyBuy)
        {
            SelectHero(true);
        }
        else
        {
            GameObject popup = PopupUtil.LoadPopup(ResourceTrey.ResourceTrey.Load<GameObject>("PopupPrefab/Popup_Default"), TextLocalization.GetLocalText("OK"), (popup1) =>
            {
                popup1.OnCloseAction();
                CharacterBuy();
            }, TextLocalization.GetLocalText("CANCEL"), (popup1) =>
            {
                popup1.OnCloseAction();
            });
            Util.SetTopCanvas(popup);
            PopupUtil.SetPopupContents(popup, null, string.Format(TextLocalization.GetLocalText("POP_BUY_USE_FISH"), (storeItem as StoreItem).price_value));
        }
    }

    public void CharacterBuy()
    {
        // Buying requires strictly more fish than the price; with 100 fish and a price of 100, the
        // not-enough popup appears.
        if (DataManager.instance.userData.fish.GetAmount() > (storeItem as StoreItem).price_value)
        {
            DataManager.instance.userData.UseGoods(storeItem as StoreItem);
            DataManager.instance.userData.characterInven.AddCharacter(heroType);
            DataManager.instance.userData.characterInven.Save();
            DataManager.instance.userData.fish.Save();
            imgBanner.SetActive(false);
            priceTag.gameObject.SetActive(false);
            isAlreadyBuy = true;
            SelectHero(true);

            GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("SUCCESS_BUY"));
            ButtonInfo.instance.top.UpdateTopValueAll();

            AnalyticsManager.instance.SendEvent("Store", "BuyHero", "" + heroType.ToString());
            CloudSaveManager.instance.SaveGame();

			if (guide != null)
			{
				guide.SetActive(false);
				btnGuideBuy.SetActive(false);
				btnGuideCancel.SetActive(false);
			}
        }
        else
        {
            GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("POP_FISH_DESC"));
        }
    }

    public void SelectHero(bool isSelect)
    {

        if (isSelect)
        {
            // The check marks on all buttons listed in StoreHeroChoice are cleared first, so only
            // this button's mark is left showing.
            heroChoice.ClearHeroChoice();
            // 본인꺼 처리
            iconCheck.SetActive(true);
            Global.instance.characterType = heroType;
            DataManager.instance.userData.characterInven.Save();
        }
        else
        {
            iconCheck.SetActive(false);
        }
    }

	public void OnGuideButton()
	{
		if (guide == null)
			return;
		
		guide.SetActive (true);
	}
}
