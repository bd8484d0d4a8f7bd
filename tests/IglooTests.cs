/*
 * Drives the igloo screens with the button presses a player makes. Each test builds a fresh
 * GameRun, reaches the title, writes fish and ice balances straight into the user data, and
 * presses named buttons, running a frame after each so the popup a press opens exists before the
 * next press. A purchase is checked three ways: the balances, the skin's purchased and used flags,
 * and the nodes and texts on screen. A second GameRun on the same data folder is the next start,
 * so whatever it still shows is what was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The igloo: its info popup from the title's igloo, and the skin shop (Data/igloo_store.json: skins 1 and 2 of
/// part 1 at igloo level 1, 3 and 4 of part 2 at level 2, 5 and 6 of part 3 at level 3; 1 costs 50 fish, 2 costs
/// 100 fish and 5 ice).
/// </summary>
public class IglooTests
{
	/// <summary>
	/// Read through DataManager.instance on every use, so after a second GameRun it returns that
	/// start's user data and not the first one's.
	/// </summary>
	static UserData User { get { return DataManager.instance.userData; } }
	/// <summary>
	/// Indexed by the catalogue's item ID (1 to 6 in these tests), not by a position counted from
	/// zero.
	/// </summary>
	static IglooSkin Skin(int itemID) { return DataManager.instance.iglooDataManager.skin_list[itemID]; }

	/// <summary>Starts at the title with the goods given and opens the skin shop from its button.</summary>
	static void OpenShop(GameRun run, int fish, int ice)
	{
		run.StartUntil("Title");
		Engine.RunFrames(2);
		// The balances are written once the title is up, so they land in the user data this start
		// has loaded.
		User.fish.SetAmount(fish);
		User.ice.SetAmount(ice);
		Assert.True(GameRun.Press("BtnStoreIgloo"));
		Engine.RunFrames(2);
	}

	static string SystemMessage()
	{
		// Null when no message panel exists, so a test can tell that no message was shown from a
		// message with empty text.
		SystemMessagePanel panel = Object.FindObjectsOfType<SystemMessagePanel>().LastOrDefault();
		return panel == null ? null : panel.messageText.text;
	}

	/// <summary>Presses a skin, then Buy in the popup it opens, and closes the message.</summary>
	static void Buy(int itemID)
	{
		Assert.True(GameRun.Press("IglooSkin" + itemID));
		Engine.Frame();
		// The frame after the skin press lets the buy popup appear before its Buy button is looked
		// up.
		Assert.True(GameRun.Press("BtnIglooBuy"));
		Engine.Frame();
		// The result is not asserted, so a buy that opens no message still gets through this step.
		GameRun.Press("BtnOK");
		Engine.Frame();
	}

	[Fact]
	public void TheTitlesIglooShowsTheNextLevelAndLeadsToTheSkinShop()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			Engine.RunFrames(2);
			Assert.True(GameRun.Press("Iglu"));
			Engine.RunFrames(2);

			PanelIgloo panel = Object.FindObjectOfType<PanelIgloo>();
			Assert.False(panel.maxInfo.activeSelf);
			// With no saved igloo level the panel describes the next level: Lv.2, the stage it
			// needs, and the two skins that level unlocks, 3 and 4 by the catalogue.
			Assert.Equal("Lv.2", panel.info.levelText.text);
			Assert.Equal("Stage 2-25", panel.info.stageText.text);
			Assert.Equal(TextLocalization.GetLocalText("IGLOO_SKIN_3") + "\n" + TextLocalization.GetLocalText("IGLOO_SKIN_4"), panel.info.skinText.text);

			Assert.True(GameRun.Press("BtnGoSkinStore"));
			Engine.RunFrames(2);
			// The skin store button closes the info popup as it opens the shop.
			Assert.True(Object.FindObjectOfType<PanelIgloo>() == null);
			Assert.True(ShopIgloo.isOpened);
		}
	}

	[Fact]
	public void FromLevelElevenTheIglooShowsTheMaxPanel()
	{
		using (var run = new GameRun())
		{
			// Saved before StartUntil so this start loads level 11 from the save.
			Util.ES2Save("save_data", "iglu_level", 11);
			run.StartUntil("Title");
			Engine.RunFrames(2);
			GameRun.Press("Iglu");
			Engine.RunFrames(2);

			PanelIgloo panel = Object.FindObjectOfType<PanelIgloo>();
			Assert.True(panel.maxInfo.activeSelf);
			Assert.False(panel.info.gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheSkinShopHoldsTheCatalogueOnThreeTabs()
	{
		using (var run = new GameRun())
		{
			OpenShop(run, 0, 0);
			ShopIgloo shop = ShopIgloo.instance;
			// All six catalogue skins have nodes whatever tab is showing; they are sorted because
			// the node order is not part of the check.
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, shop.skinNodes.Select(n => n.itemID).OrderBy(i => i));
			Assert.Equal(new[] { true, false, false }, shop.tabContent.Select(t => t.activeSelf));
			// Only the pressed tab's content is shown, and its tab image takes the "on" sprite.
			Assert.True(GameRun.Press("BtnIglooTab3"));
			Assert.Equal(new[] { false, false, true }, shop.tabContent.Select(t => t.activeSelf));
			Assert.Same(shop.sprOnTab, shop.tabImage[2].sprite);

			// Skins above the igloo level are locked.
			Assert.Equal(new[] { false, false, true, true, true, true }, shop.skinNodes.OrderBy(n => n.itemID).Select(n => n.imgLock.activeSelf));
		}
	}

	[Fact]
	public void ASkinIsBoughtWithFishAndIceUsedAndKeptAcrossStarts()
	{
		using (var run = new GameRun())
		{
			// Skin 2 costs 100 fish and 5 ice, so 120 and 7 leave 20 fish and 2 ice.
			OpenShop(run, 120, 7);
			Buy(2);

			Assert.Equal(20, User.fish.GetAmount());
			Assert.Equal(2, User.ice.GetAmount());
			Assert.Equal("20", ButtonInfo.instance.top.fishText.text);
			// A bought skin is put in use straight away, without a second press.
			Assert.True(Skin(2).purchased && Skin(2).used);
			IglooSkinNode node = ShopIgloo.instance.skinNodes.First(n => n.itemID == 2);
			Assert.True(node.EdgeBuy.activeSelf && node.CheckUsed.activeSelf);

			using (var next = new GameRun(run.dataPath))
			{
				// A skin the catalogue no longer lists, saved ahead of the bought one, is passed over.
				string saved = Util.ES2Load<string>("save_data", "skin_item", null);
				// Inserting right after the list's opening '[' makes item 99 the first saved
				// entry, ahead of skin 2.
				Util.ES2Save("save_data", "skin_item", saved.Insert(saved.IndexOf('[') + 1, "{\"itemID\":99,\"purchased\":true,\"used\":true},"));
				next.StartUntil("Title");
				Engine.Frame();
				Assert.True(Skin(2).purchased && Skin(2).used);
				Assert.Equal(20, User.fish.GetAmount());
				// The title's igloo shows the skin in use as soon as the next start reaches the
				// title.
				Assert.Equal(TextLocalization.GetLocalText("IGLOO_SKIN_2"), TitleSceneManager.instance.iglu.skinText.text);
			}
		}
	}

	[Fact]
	public void OneSkinPerPartIsUsedAndAnOwnedSkinTogglesOff()
	{
		using (var run = new GameRun())
		{
			// Skin 1 costs 50 fish and skin 2 costs 100 fish and 5 ice: 200 and 5 become 150 and
			// 5, then 50 and 0.
			OpenShop(run, 200, 5);
			Buy(1);
			Buy(2);
			// Skins 1 and 2 are both of part 1, so putting 2 in use takes 1 out of use.
			Assert.True(Skin(2).used);
			Assert.False(Skin(1).used);

			// Pressing an owned skin swaps it into use without a popup or a charge; the fish stay
			// at 50.
			Assert.True(GameRun.Press("IglooSkin1"));
			Assert.True(Skin(1).used);
			Assert.False(Skin(2).used);
			Assert.Equal(50, User.fish.GetAmount());

			// A second press on the skin in use leaves no skin of that part in use, and the save
			// already holds the change.
			Assert.True(GameRun.Press("IglooSkin1"));
			Assert.False(Skin(1).used || Skin(2).used);
			LitJson.JsonData saved = LitJson.JsonMapper.ToObject(Util.ES2Load<string>("save_data", "skin_item", null));
			Assert.False((bool)saved["data"]["skin_item"][0]["used"]);
		}
	}

	[Fact]
	public void ClosingTheShopShowsTheSkinsInUseOnTheTitlesIgloo()
	{
		using (var run = new GameRun())
		{
			OpenShop(run, 50, 0);
			// With no skin in use the title's igloo shows empty skin text.
			Assert.Equal("", TitleSceneManager.instance.iglu.skinText.text);
			Buy(1);
			Assert.True(GameRun.Press("BtnIglooShopClose"));
			Engine.Frame();

			Assert.False(ShopIgloo.isOpened);
			Assert.Equal(TextLocalization.GetLocalText("IGLOO_SKIN_1"), TitleSceneManager.instance.iglu.skinText.text);
		}
	}

	[Fact]
	public void ASkinAboveTheIglooLevelAsksForABiggerIgloo()
	{
		using (var run = new GameRun())
		{
			OpenShop(run, 1000, 50);
			// The shop starts at igloo level 0 here, and skin 3 of part 2 needs level 2.
			GameRun.Press("BtnIglooTab2");
			Assert.True(GameRun.Press("IglooSkin3"));
			Engine.Frame();

			Assert.Equal(TextLocalization.GetLocalText("NEED_IGLOO_2") + "\n Lv 2", SystemMessage());
			// Instead of the buy popup a message names the level needed; nothing is charged or
			// bought.
			Assert.True(Object.FindObjectOfType<PopupIglooStoreBuy>() == null);
			Assert.False(Skin(3).purchased);
		}
	}

	/// <summary>
	/// Against skin 2's price of 100 fish and 5 ice: 99 fish is one fish short, and 100 fish with 4
	/// ice is one ice short, each with its own message.
	/// </summary>
	[Theory]
	[InlineData(99, 5, "POP_FISH_DESC")]
	[InlineData(100, 4, "POP_ICE_DESC")]
	public void AShortWalletBuysNothing(int fish, int ice, string message)
	{
		using (var run = new GameRun())
		{
			OpenShop(run, fish, ice);
			Assert.True(GameRun.Press("IglooSkin2"));
			Engine.Frame();
			Assert.True(GameRun.Press("BtnIglooBuy"));
			Engine.Frame();

			Assert.Equal(TextLocalization.GetLocalText(message), SystemMessage());
			Assert.Equal(fish, User.fish.GetAmount());
			Assert.Equal(ice, User.ice.GetAmount());
			Assert.False(Skin(2).purchased);
			// After a failed buy the popup is gone and both balances are as set.
			Assert.True(Object.FindObjectOfType<PopupIglooStoreBuy>() == null);
		}
	}
}
