/*
 * Drives the shop through its buttons in a running game and asserts on the user data, saves and
 * widgets that result. Each test builds a GameRun and calls OpenShop, which reaches the title,
 * overwrites the fish balance and presses the store button. Rows sold for money go through
 * BillingManager: each tap adds its SKU to requestedSkus, and a tap is paid when
 * SucceedNextPurchase was set just before it. Heroes are paid in fish through a confirm popup that
 * Answer finds by its text. The helpers look objects up by name across the whole scene and take
 * the first match.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop from the title: its tabs and rows, fish packs and the no-ads item through billing (unpaid unless
/// a test's own call lets one purchase succeed), heroes bought with fish and selected, the packages and the
/// terms.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// Read through DataManager on each access, so it follows whatever userData is current at the
	/// time of the call.
	/// </summary>
	static UserData User { get { return DataManager.instance.userData; } }

	/// <summary>Starts the game, reaches the title with the fish given and opens the shop from its store button.</summary>
	static ShopPanel OpenShop(GameRun run, int fish = 0)
	{
		run.StartUntil("Title");
		Engine.RunFrames(2);
		// The balance is set, not added to, so the join grant of the start does not count in the
		// figures asserted later.
		User.fish.SetAmount(fish);
		Assert.True(GameRun.Press("BtnStore"));
		// One frame lets the opened panel start before ShopPanel.instance is read.
		Engine.RunFrames(1);
		return ShopPanel.instance;
	}

	/// <summary>Shows a tab; its rows start on the next frame, before any tap reaches them.</summary>
	static void OpenTab(string button)
	{
		Assert.True(GameRun.Press(button));
		Engine.RunFrames(1);
	}

	/// <summary>Taps a row sold for money: billing is asked for the SKU and answers unpaid.</summary>
	static void PressUnpaid(string button, string sku)
	{
		Assert.True(GameRun.Press(button));
		// requestedSkus keeps the SKUs in the order they were asked for, so Last() is the one this
		// tap asked for.
		Assert.Equal(sku, BillingManager.requestedSkus.Last());
	}

	/// <summary>Taps a row sold for money, the test letting this one purchase succeed.</summary>
	static void PressPaid(string button)
	{
		// The flag is set right before the press so that it covers this tap; the tests expect
		// later taps to be unpaid again.
		BillingManager.SucceedNextPurchase = true;
		Assert.True(GameRun.Press(button));
	}

	static string Text(string name)
	{
		// Only active objects match, so a label on a hidden tab is not read; First throws when no
		// active object has the name.
		return Engine.AllSceneObjects.First(g => g.name == name && g.activeInHierarchy).GetComponent<Text>().text;
	}

	static GameObject Find(string name)
	{
		// Unlike Text, inactive objects match too, which lets tests assert activeSelf false on
		// hidden tabs and rows.
		return Engine.AllSceneObjects.First(g => g.name == name);
	}

	static string SystemMessage()
	{
		SystemMessagePanel panel = Object.FindObjectOfType<SystemMessagePanel>();
		// Null when no message panel exists, so a test can assert that no message was shown.
		return panel == null ? null : panel.messageText.text;
	}

	/// <summary>Answers the two-button popup whose text holds the words given: its first button or its second.</summary>
	static void Answer(string words, bool first)
	{
		// Single throws when no popup, or more than one, holds the words, so a stray second popup
		// fails the test.
		CommonPopup popup = Object.FindObjectsOfType<CommonPopup>().Single(p => p.m_contentsText.text.Contains(words));
		// Index 0 is the first button and 1 the second; the result of Press is asserted true.
		Assert.True(popup.GetComponent<PopupButton>().m_button2[first ? 0 : 1].Press());
		Engine.RunFrames(1);
	}

	/// <summary>Taps the hero's row and answers the confirm popup that asks to pay fish (OK or Cancel).</summary>
	static void BuyHero(int type, bool ok)
	{
		// The row name ends in the type number: type 2 gives BtnHero_2, the row the tests use for
		// MAMA_PENGUIN.
		Assert.True(GameRun.Press("BtnHero_" + type));
		Answer("fish?", ok);
	}

	[Fact]
	public void StoreButtonOpensTheShopWithItsTabsAndRowsOnceAndClosingRefreshesTheIgloo()
	{
		using (var run = new GameRun())
		{
			ShopPanel shop = OpenShop(run);
			Assert.True(ShopPanel.isOpened);
			// A zero sizeDelta means the panel's size comes from its anchors alone, so it matches
			// its parent.
			Assert.Equal(Vector2.zero, shop.GetComponent<RectTransform>().sizeDelta);
			Assert.Equal("X1000", Find("BtnFish_6").GetComponent<StoreButtonFish>()._number.text);
			Assert.Equal("$0.99", Find("BtnFish_6").GetComponent<StoreButtonFish>()._storePrice.text);
			Assert.Equal("$2.99", Find("BtnNoAds").GetComponent<StoreButtonNoAds>()._storePrice.text);
			Assert.Equal("￦5500", Text("StarterPackagePrice"));
			Assert.False(Find("BtnShopRestore").activeSelf);
			Assert.False(Find("TabHero").activeSelf);

			// The hero tab replaces the fish tab, and its price label shows 300, the fish price
			// the hero tests pay.
			OpenTab("BtnTabHero");
			Assert.True(Find("TabHero").activeSelf);
			Assert.False(Find("TabFish").activeSelf);
			Assert.Equal("300", Text("PriceTag"));

			// Opening the shop again while it is open must not add a second panel.
			ButtonInfo.instance.OpenGoodsShop();
			Assert.Single(Object.FindObjectsOfType<ShopPanel>());

			// The igloo level changes while the shop is open; the title shows the stored 2 as Lv.3
			// only after closing, which is how the test sees the refresh on close.
			User.igluLevel.SetValue(2);
			Assert.True(GameRun.Press("BtnShopClose"));
			Engine.RunFrames(1);
			Assert.False(ShopPanel.isOpened);
			Assert.Empty(Object.FindObjectsOfType<ShopPanel>());
			Assert.Equal("Lv.3", TitleSceneManager.instance.iglu.levelText.text);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void AFishPackIsUnpaidUntilATestLetsBillingSucceedThenTheFishAreGivenAndSaved()
	{
		using (var run = new GameRun())
		{
			OpenShop(run, 50);
			PressUnpaid("BtnFish_6", "fish_1000");
			// Unpaid: the SKU was asked for, but the 50 fish set by OpenShop are unchanged.
			Assert.Equal(50, User.fish.GetAmount());

			PressPaid("BtnFish_6");
			// 50 plus the 1000 of the X1000 pack gives 1050, checked in memory, in the save file,
			// in the top bar and as an analytics event.
			Assert.Equal(1050, User.fish.GetAmount());
			Assert.Equal(1050, Util.ES2Load<int>("save_data", "fish", 0));
			Assert.Equal("1050", ButtonInfo.instance.top.fishText.text);
			Assert.Contains("Store/BuyFish/1000", SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.events);
			// The cloud save file is only checked after one more frame.
			Engine.Frame();
			Assert.True(File.Exists(Path.Combine(run.dataPath, "saved_games", "AirPenguinReturns")), "the purchase is saved to the cloud");

			// Ice packs take the same unpaid path: row BtnIce_13 asks for SKU ice_10_13 and no ice
			// is given.
			OpenTab("BtnTabIce");
			PressUnpaid("BtnIce_13", "ice_10_13");
			Assert.Equal(0, User.ice.GetAmount());
		}
	}

	[Fact]
	public void AHeroIsBoughtWithFishThenSelectedAndTheChosenHeroPlaysTheNextStage()
	{
		using (var run = new GameRun())
		{
			OpenShop(run, 1000);
			OpenTab("BtnTabHero");
			// Before any purchase, hero 1 (PAPA_PENGUIN) carries the check mark, is loaded in the
			// preview idling, and is shown in the portrait.
			Assert.True(Find("BtnHero_1").GetComponent<StoreButtonHero>().iconCheck.activeSelf);
			Assert.Equal(DataType.HeroType.PAPA_PENGUIN, Find("HeroPreview").GetComponent<HeroSkeletonLoader>().loadedType);
			Assert.Equal("Menu_Idle", Find("HeroPreview").GetComponentInChildren<Spine.Unity.SkeletonAnimation>().AnimationName);
			Assert.Equal("Character/character_1", Find("HeroPortrait").GetComponent<Image>().sprite.name);

			// Cancel leaves both the 1000 fish and the inventory as they were.
			BuyHero(2, false);
			Assert.Equal(1000, User.fish.GetAmount());
			Assert.False(User.characterInven.IsAlready(DataType.HeroType.MAMA_PENGUIN));

			BuyHero(2, true);
			// OK pays the 300 shown on the tab, 1000 - 300 = 700, and the new hero becomes the
			// selected one.
			Assert.Equal(700, User.fish.GetAmount());
			Assert.True(User.characterInven.IsAlready(DataType.HeroType.MAMA_PENGUIN));
			Assert.Equal(TextLocalization.GetLocalText("SUCCESS_BUY"), SystemMessage());
			Assert.Equal(DataType.HeroType.MAMA_PENGUIN, Global.instance.characterType);
			Assert.True(Find("BtnHero_2").GetComponent<StoreButtonHero>().iconCheck.activeSelf);
			Assert.False(Find("BtnHero_1").GetComponent<StoreButtonHero>().iconCheck.activeSelf);
			Assert.False(Find("BtnHero_2").GetComponent<StoreButtonHero>().imgBanner.activeSelf);

			// An owned hero is selected without paying; the last one chosen is kept.
			Assert.True(GameRun.Press("BtnHero_1"));
			Assert.Equal(DataType.HeroType.PAPA_PENGUIN, Global.instance.characterType);
			Assert.True(GameRun.Press("BtnHero_2"));
			Assert.Equal(700, User.fish.GetAmount());
			// The characters save stores the selection as use_character_id 2, the hero tapped
			// last.
			Assert.Matches("\"use_character_id\"\\s*:\\s*2\\b", Util.ES2Load<string>("save_data", "characters", null));

			Assert.True(GameRun.Press("BtnShopClose"));
			Engine.RunFrames(1);
			Assert.True(GameRun.Press("BtnPlay"));
			// Waits up to 30 frames for the play scene and its hero loader; the loaded prefab name
			// carries the selected hero's number.
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "Play" && HeroLoader.instance != null, 30));
			Assert.Equal("Hero_2(Clone)", HeroLoader.instance.loadedHero.name);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void AHeroCostingAllTheFishHeldIsRefused()
	{
		using (var run = new GameRun())
		{
			// 300 fish equals the 300 price, yet the purchase is refused with POP_FISH_DESC, so
			// nothing changes.
			OpenShop(run, 300);
			OpenTab("BtnTabHero");
			BuyHero(2, true);
			Assert.Equal(TextLocalization.GetLocalText("POP_FISH_DESC"), SystemMessage());
			Assert.Equal(300, User.fish.GetAmount());
			Assert.False(User.characterInven.IsAlready(DataType.HeroType.MAMA_PENGUIN));
			Assert.Equal(DataType.HeroType.PAPA_PENGUIN, Global.instance.characterType);
		}
	}

	[Fact]
	public void NoAdsIsUnpaidUntilATestLetsBillingSucceedThenItsRowHides()
	{
		using (var run = new GameRun())
		{
			OpenShop(run);
			// The unpaid tap leaves the flag off and the row visible.
			PressUnpaid("BtnNoAds", "no_ads_item");
			Assert.False(User.unlock_no_ads);
			Assert.True(Find("BtnNoAds").activeSelf);

			PressPaid("BtnNoAds");
			Assert.True(User.unlock_no_ads);
			Assert.False(Find("BtnNoAds").activeSelf);

			// Reopening the shop builds it again, and the row is still hidden.
			Assert.True(GameRun.Press("BtnShopClose"));
			Engine.RunFrames(1);
			Assert.True(GameRun.Press("BtnStore"));
			Engine.RunFrames(1);
			Assert.False(Find("BtnNoAds").activeInHierarchy);
		}
	}

	[Fact]
	public void APackageIsUnpaidUntilATestLetsBillingSucceedThenItGivesItsItemsAndIsSoldOut()
	{
		using (var run = new GameRun())
		{
			OpenShop(run, 10);
			PressUnpaid("BtnBuyStarterPackage", "package_05000");
			Assert.False(User.is_starter_package_purchased);
			Assert.Equal(10, User.fish.GetAmount());

			// The starter package gives no-ads, POLAR_BEAR and 1000 fish: 10 + 1000 = 1010.
			PressPaid("BtnBuyStarterPackage");
			Assert.True(User.is_starter_package_purchased);
			Assert.True(User.unlock_no_ads);
			Assert.True(User.characterInven.IsAlready(DataType.HeroType.POLAR_BEAR));
			Assert.Equal(1010, User.fish.GetAmount());
			Assert.Equal("1010", ButtonInfo.instance.top.fishText.text);
			Assert.False(Find("StorePackagePanel").activeSelf);
			// The no-ads row is checked one frame after the package panel, as the row is tested
			// hidden only then.
			Engine.RunFrames(1);
			Assert.False(Find("BtnNoAds").activeSelf);

			Assert.True(GameRun.Press("BtnShopClose"));
			Engine.RunFrames(1);
			Assert.True(GameRun.Press("BtnStore"));
			Engine.RunFrames(1);
			Assert.Equal("Sold Out", Text("StarterPackagePrice"));
			Assert.Equal("￦33000", Text("AllInOnePackagePrice"));
			// A tap on the sold-out package must ask for no SKU, so the count is the same before
			// and after.
			int asked = BillingManager.requestedSkus.Count;
			Assert.True(GameRun.Press("BtnBuyStarterPackage"));
			Assert.Equal(asked, BillingManager.requestedSkus.Count);
			PressUnpaid("BtnBuyAllInOnePackage", "package_30000");
		}
	}

	[Fact]
	public void TermsOpenScrolledFromTheShop()
	{
		using (var run = new GameRun())
		{
			OpenShop(run);
			Assert.True(GameRun.Press("BtnTerms"));
			ShopTermsPanel terms = Object.FindObjectOfType<ShopTermsPanel>();
			// The terms open already scrolled, with their content at (0, -500).
			Assert.Equal(new Vector2(0, -500), terms.scrollRect.content.anchoredPosition);
			Assert.True(GameRun.Press("BtnTermsClose"));
			Engine.RunFrames(1);
			Assert.Null(Object.FindObjectOfType<ShopTermsPanel>());
			// Closing the terms leaves the shop open beneath.
			Assert.True(ShopPanel.isOpened);
		}
	}
}
