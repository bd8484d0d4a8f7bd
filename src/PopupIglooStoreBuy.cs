/*
 * Purchase dialog for an igloo skin. Open fills in the thumbnail, the localized name and only the
 * prices above zero, and keeps the callback in a static event. OnButtonBuy spends fish and ice
 * only when both balances cover the price, then saves them, refreshes the top bar, calls the
 * callback with true and shows a success message. Otherwise it shows a shortage message, checking
 * ice before fish. Either way the panel then closes through DestroyPopup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class PopupIglooStoreBuy : CommonPopupPanel {
	public Image sprThum;
	public Text name;

	public GameObject iconPriceFish;
	public Text textPriceFish;

	public GameObject iconPriceIce;
	public Text textPriceIce;

	private static event Action<bool> ActionBuy = delegate(bool isDone) {};
	private IglooSkin skinData;

	public void Open(IglooSkin skinData, Sprite spr, Action<bool> action) {
		this.skinData = skinData;
		sprThum.sprite = spr;
		name.text = TextLocalization.GetLocalText(skinData.nameTag);

		// Clearing before adding leaves only this call's action. Because the event is static, it
		// is shared by every instance.
		ActionBuy = null;
		ActionBuy += action;

		//set price
		if(skinData.priceIce > 0) {
			iconPriceIce.SetActive(true);
			textPriceIce.text = "" + skinData.priceIce;
		}else {
			iconPriceIce.SetActive(false);
		}

		if(skinData.priceFish > 0) {
			iconPriceFish.SetActive(true);
			textPriceFish.text = "" + skinData.priceFish;
		}else {
			iconPriceFish.SetActive(false);
		}
	}


	public void OnClosePanel() {
		DestroyPopup();
	}

	public void OnButtonBuy() {
		
		// A zero price in either currency always passes that half of the check.
		if(DataManager.instance.userData.fish.GetAmount() >= skinData.priceFish && DataManager.instance.userData.ice.GetAmount() >= skinData.priceIce){
			DataManager.instance.userData.UseGoods(DataType.Goods.FISH , skinData.priceFish);
			DataManager.instance.userData.UseGoods(DataType.Goods.ICE , skinData.priceIce);
			DataManager.instance.userData.fish.Save();
			DataManager.instance.userData.ice.Save();
			ButtonInfo.instance.top.UpdateTopValueAll();
			// Open must be given a non-null action, or ActionBuy is null here and this call
			// throws.
			ActionBuy(true);
			// Cleared so the callback fires at most once per Open.
			ActionBuy = null;

			GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("SUCCESS_BUY"), null);
		} else {
			if(DataManager.instance.userData.ice.GetAmount() < skinData.priceIce)
				GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("POP_ICE_DESC"), null);
			else 
				GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("POP_FISH_DESC"), null);
		}


		OnClosePanel();
	}
}
