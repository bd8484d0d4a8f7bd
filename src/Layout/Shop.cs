// The shop, built in code: the ShopPanel prefab that ButtonInfo.OpenShop loads (its tabs of store rows, the
// selected hero's skeleton and sprite, the package panel, the terms and close buttons), the terms popup
// "UI/Panel_Shop_Terms" and the menu skeletons "Heroes/HeroSkeleton_<n>" that HeroSkeletonLoader shows. Rows
// name the store items of Data/store.json by id, as the prefab's inspector did.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Layout
{
	static readonly int[] FISH_ITEMS = { 6, 7, 8, 9, 10 };
	static readonly int[] ICE_ITEMS = { 13, 14, 15 };
	const int NO_ADS_ITEM = 11;
	const int HERO_ITEM_BASE = 20;		// Store items 22..26 sell heroes 2..6; hero 1 is owned from the start.

	static GameObject shopPanelPrefab;

	static partial void RegisterShop()
	{
		Resources.RegisterPrefab("UI/Panel_Shop_Terms", BuildShopTermsPanel);
		for (int n = (int)DataType.HeroType.PAPA_PENGUIN; n < (int)DataType.HeroType.MAX; n++)
		{
			string name = "HeroSkeleton_" + n;
			Resources.RegisterPrefab(Define.hero_res_path + name, () => AsPrefab(MakeSkeleton(name, null, "Spine/Hero").gameObject));
		}
	}

	/// <summary>
	/// The shop popup (ButtonInfo.prefShopPanel), built once: the fish tab (fish packs and the no-ads item),
	/// the ice tab and the hero tab, one shown at a time by the tab buttons; the package panel over them.
	/// </summary>
	static GameObject ShopPanelPrefab()
	{
		if (shopPanelPrefab != null)
		{
			return shopPanelPrefab;
		}

		ShopPanel panel = Make<ShopPanel>("ShopPanel", null);
		Transform root = panel.transform;
		MakeButton("BtnShopClose", root, panel.ClosePopup);
		MakeButton("BtnTerms", root, panel.OnBtnSelect_TermsView);
		panel._restoreButton = MakeButton("BtnShopRestore", root, null).gameObject;

		ShopTab fishTab = MakeShopTab("TabFish", root);
		ShopTab iceTab = MakeShopTab("TabIce", root);
		ShopTab heroTab = MakeShopTab("TabHero", root);
		ShopTab[] tabs = { fishTab, iceTab, heroTab };
		foreach (ShopTab tab in tabs)
		{
			Button button = MakeButton("Btn" + tab.name, root, null);
			foreach (ShopTab other in tabs)
			{
				button.onClick.AddListener(other == tab ? (UnityAction)other.OpenTab : other.CloseTab);
			}
		}
		iceTab.gameObject.SetActive(false);
		heroTab.gameObject.SetActive(false);

		List<StoreButton> buttons = new List<StoreButton>();
		foreach (int id in FISH_ITEMS)
		{
			buttons.Add(MakeGoodsRow<StoreButtonFish>("BtnFish_" + id, fishTab, id));
		}
		buttons.Add(MakeGoodsRow<StoreButtonNoAds>("BtnNoAds", fishTab, NO_ADS_ITEM));
		foreach (int id in ICE_ITEMS)
		{
			buttons.Add(MakeGoodsRow<StoreButtonFish>("BtnIce_" + id, iceTab, id));
		}

		Transform heroList = heroTab.scrollRect.content;
		HeroSkeletonLoader preview = Make<HeroSkeletonLoader>("HeroPreview", heroTab.transform);
		HeroSpriteLoader portrait = Make<HeroSpriteLoader>("HeroPortrait", heroTab.transform);
		portrait.loadedHero = portrait.gameObject.AddComponent<Image>();
		StoreHeroChoice choice = heroList.gameObject.AddComponent<StoreHeroChoice>();
		choice.buttons = new StoreButtonHero[(int)DataType.HeroType.MAX - 1];
		for (int n = 1; n < (int)DataType.HeroType.MAX; n++)
		{
			StoreButtonHero hero = MakeHeroRow(n, heroList, choice);
			choice.buttons[n - 1] = hero;
			buttons.Add(hero);
		}
		panel.storeButtons = buttons.ToArray();

		StorePackagePanel packages = Make<StorePackagePanel>("StorePackagePanel", root);
		packages._starterPackagePrice = MakeText("StarterPackagePrice", packages.transform);
		packages._allInOnePackagePrice = MakeText("AllInOnePackagePrice", packages.transform);
		MakeButton("BtnBuyStarterPackage", packages.transform, packages.BuyStarterPackage);
		MakeButton("BtnBuyAllInOnePackage", packages.transform, packages.BuyAllInOnePackage);
		MakeButton("BtnPackageOK", packages.transform, packages.OnOK);
		panel._storePackagePanel = packages;

		shopPanelPrefab = AsPrefab(panel.gameObject);
		return shopPanelPrefab;
	}

	/// <summary>A tab: a scroll view whose content holds the rows.</summary>
	static ShopTab MakeShopTab(string name, Transform parent)
	{
		ShopTab tab = Make<ShopTab>(name, parent);
		tab.scrollRect = Make<ScrollRect>("Scroll", tab.transform);
		tab.scrollRect.content = (RectTransform)Make("Content", tab.scrollRect.transform).transform;
		return tab;
	}

	/// <summary>A row that sells store item id for money: its icon, amount and price, a tap buys it.</summary>
	static T MakeGoodsRow<T>(string name, ShopTab tab, int id) where T : StoreButton
	{
		GameObject go = MakeButton(name, tab.scrollRect.content, null).gameObject;
		T button = go.AddComponent<T>();
		button.store_item_id = id;
		go.GetComponent<Button>().onClick.AddListener(button.Buy);

		Text number = MakeText("Number", go.transform);
		Text price = MakeText("Price", go.transform);
		StoreButtonFish goods = button as StoreButtonFish;
		if (goods != null)
		{
			goods._number = number;
			goods._storePrice = price;
		}
		else
		{
			(button as StoreButtonNoAds)._storePrice = price;
		}
		return button;
	}

	/// <summary>A hero row: the hero's picture, its price banner and the check of the selected hero.</summary>
	static StoreButtonHero MakeHeroRow(int type, Transform parent, StoreHeroChoice choice)
	{
		Button row = MakeButton("BtnHero_" + type, parent, null);
		StoreButtonHero hero = row.gameObject.AddComponent<StoreButtonHero>();
		row.onClick.AddListener(hero.OnClickButton);
		hero.heroType = (DataType.HeroType)type;
		hero.store_item_id = type == (int)DataType.HeroType.PAPA_PENGUIN ? 0 : HERO_ITEM_BASE + type;
		hero.heroChoice = choice;
		Make<Image>("Picture", row.transform).sprite = Resources.Load<Sprite>("Character/character_" + type);
		hero.imgBanner = Make("ImgBanner", row.transform, typeof(Image));
		hero.priceTag = MakeText("PriceTag", hero.imgBanner.transform);
		hero.iconCheck = Make("IconCheck", row.transform, typeof(Image));
		return hero;
	}

	/// <summary>The terms popup: the terms text in a scroll view and a close button.</summary>
	static GameObject BuildShopTermsPanel()
	{
		ShopTermsPanel panel = Make<ShopTermsPanel>("Panel_Shop_Terms", null);
		panel.scrollRect = Make<ScrollRect>("Scroll", panel.transform);
		panel.scrollRect.content = (RectTransform)MakeText("TermsText", panel.scrollRect.transform, "Terms of purchase").transform;
		MakeButton("BtnTermsClose", panel.transform, panel.ClosePopup);
		return AsPrefab(panel.gameObject);
	}
}
