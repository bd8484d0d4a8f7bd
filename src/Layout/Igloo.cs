// The igloo, built in code: the title's igloo as a button that opens its info popup (PanelIgloo, with the
// next level's IglooNode or the max panel), and the igloo skin shop (ShopIgloo) that the HUD opens: three
// tabs, one per skin part, holding one IglooSkinNode (tag PRODUCT_SKIN) per row of Data/igloo_store.json,
// and its buy popup (PopupIglooStoreBuy).
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static GameObject panelIglooPrefab;
	static GameObject shopIglooPrefab;

	/// <summary>
	/// The title's igloo: the skins in use, and a tap opens PanelIgloo.
	/// </summary>
	static void MakeIgluButton(Iglu iglu)
	{
		iglu.skinText = MakeText("IgluSkinText", iglu.transform);
		iglu.gameObject.AddComponent<Image>();
		Button button = iglu.gameObject.AddComponent<Button>();
		button.targetGraphic = iglu.GetComponent<Image>();
		button.onClick.AddListener(iglu.OnButtonIgloo);
		if (panelIglooPrefab == null)
		{
			panelIglooPrefab = BuildPanelIgloo();
		}
		iglu.prefPanelIgloo = panelIglooPrefab;
	}

	static GameObject BuildPanelIgloo()
	{
		PanelIgloo panel = Make<PanelIgloo>("PanelIgloo", null);
		IglooNode node = Make<IglooNode>("IglooNode", panel.transform);
		node.levelText = MakeText("NodeLevelText", node.transform);
		node.stageText = MakeText("NodeStageText", node.transform);
		node.skinText = MakeText("NodeSkinText", node.transform);
		panel.info = node;
		panel.maxInfo = Make("IglooMaxInfo", panel.transform);
		MakeText("IglooMaxText", panel.maxInfo.transform, "MAX");
		MakeButton("BtnGoSkinStore", panel.transform, panel.OnButtonGoSkinStore);
		MakeButton("BtnPanelIglooClose", panel.transform, panel.ClosePopup);
		return AsPrefab(panel.gameObject);
	}

	/// <summary>
	/// The skin shop prefab the HUD holds (ButtonInfo.prefShopIgloo).
	/// </summary>
	static GameObject ShopIglooPrefab()
	{
		if (shopIglooPrefab == null)
		{
			shopIglooPrefab = BuildShopIgloo();
		}
		return shopIglooPrefab;
	}

	static GameObject BuildShopIgloo()
	{
		ShopIgloo shop = Make<ShopIgloo>("ShopIgloo", null);
		shop.sprOnTab = new Sprite { name = "tab_on" };
		shop.sprOffTab = new Sprite { name = "tab_off" };
		shop.tabContent = new GameObject[3];
		shop.tabImage = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			Button tab = MakeButton("BtnIglooTab" + (i + 1), shop.transform, null);
			IglooTabButton call = tab.gameObject.AddComponent<IglooTabButton>();
			call.shop = shop;
			call.index = i;
			tab.onClick.AddListener(call.OnClick);
			shop.tabImage[i] = tab.GetComponent<Image>();
			shop.tabContent[i] = Make("IglooTabContent" + (i + 1), shop.transform);
		}

		// One node per catalogue row, on the tab of its part (1 to 3).
		JsonData rows = JsonMapper.ToObject(Global.instance.LoadFileFromJson("Data", "igloo_store"))["store"];
		for (int i = 0; i < rows.Count; i++)
		{
			IglooSkin skin = new IglooSkin(rows[i]);
			MakeSkinNode(shop, shop.tabContent[skin.part - 1].transform, skin.itemID);
		}

		MakeButton("BtnIglooShopClose", shop.transform, shop.ClosePopup);
		shop.prefBuyPopup = BuildPopupIglooStoreBuy();
		return AsPrefab(shop.gameObject);
	}

	static void MakeSkinNode(ShopIgloo shop, Transform tab, int itemID)
	{
		Button button = MakeButton("IglooSkin" + itemID, tab, null);
		button.gameObject.tag = "PRODUCT_SKIN";
		IglooSkinNode node = button.gameObject.AddComponent<IglooSkinNode>();
		node.itemID = itemID;
		node.shop = shop;
		button.onClick.AddListener(node.OnButton);
		node.iconPriceFish = Make("IconPriceFish", node.transform, typeof(Image));
		node.textPriceFish = MakeText("PriceFishText", node.iconPriceFish.transform);
		node.iconPriceIce = Make("IconPriceIce", node.transform, typeof(Image));
		node.textPriceIce = MakeText("PriceIceText", node.iconPriceIce.transform);
		node.imgLock = Make("ImgSkinLock", node.transform, typeof(Image));
		node.EdgeNotBuy = Make("EdgeNotBuy", node.transform, typeof(Image));
		node.EdgeBuy = Make("EdgeBuy", node.transform, typeof(Image));
		node.CheckUsed = Make("CheckUsed", node.transform, typeof(Image));
	}

	static GameObject BuildPopupIglooStoreBuy()
	{
		PopupIglooStoreBuy popup = Make<PopupIglooStoreBuy>("PopupIglooStoreBuy", null);
		popup.sprThum = Make<Image>("SkinThumb", popup.transform);
		popup.name = MakeText("SkinNameText", popup.transform);
		popup.iconPriceFish = Make("IconPriceFish", popup.transform, typeof(Image));
		popup.textPriceFish = MakeText("PriceFishText", popup.iconPriceFish.transform);
		popup.iconPriceIce = Make("IconPriceIce", popup.transform, typeof(Image));
		popup.textPriceIce = MakeText("PriceIceText", popup.iconPriceIce.transform);
		MakeButton("BtnIglooBuy", popup.transform, popup.OnButtonBuy);
		MakeButton("BtnIglooBuyClose", popup.transform, popup.OnClosePanel);
		return AsPrefab(popup.gameObject);
	}
}

/// <summary>
/// A tab button's click with its tab index, as Unity keeps a listener's int argument in the prefab:
/// ShopIgloo.OnTab(index).
/// </summary>
public class IglooTabButton : MonoBehaviour
{
	public ShopIgloo shop;
	public int index;

	public void OnClick()
	{
		shop.OnTab(index);
	}
}
