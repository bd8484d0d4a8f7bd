// Scene "Title" (GameSceneManager.TYPE.TITLE), built in code: the title, the version and stage texts, the
// igloo, the title's buttons, the privacy and daily bonus panels and the TitleSceneManager that runs them;
// the common prefabs the title path loads through Resources (popups, lock screens); and the HUD (ButtonInfo)
// that the loading scene makes once and keeps across scenes.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	/// <summary>
	/// Cached no-ads panel prefab. Being static, it outlives a single build of the title scene: the
	/// first build fills it and later builds hand the same object to the manager.
	/// </summary>
	static GameObject noAdsPanelPrefab;

	/// <summary>
	/// Each name or Resources path maps to a builder. Both lock screens share one builder, which
	/// takes the path as the object's name, so each prefab is named after its own path.
	/// </summary>
	static partial void RegisterTitle()
	{
		Engine.RegisterScene("Title", BuildTitleScene);
		Resources.RegisterPrefab("PopupPrefab/Popup_Default", BuildPopupDefault);
		Resources.RegisterPrefab("UI/Panel_System_Message", BuildSystemMessagePanel);
		Resources.RegisterPrefab("LockScreen", () => BuildLockScreen("LockScreen"));
		Resources.RegisterPrefab("NetworkLockScreen", () => BuildLockScreen("NetworkLockScreen"));
	}

	static void BuildTitleScene()
	{
		// The basic scene objects are made first but activated only at the end, once every
		// reference below has been assigned.
		GameObject[] basics = MakeSceneBasics();

		GameObject managerObject = Make("TitleSceneManager", null);
		TitleSceneManager manager = managerObject.AddComponent<TitleSceneManager>();

		GameObject canvas = MakeCanvas("Canvas", 0);
		manager.title = Make("Title", canvas.transform, typeof(Image));
		// Only the language sprites' names are set here.
		manager.sprTileKR = new Sprite { name = "title_kr" };
		manager.sprTileEN = new Sprite { name = "title_en" };
		manager.sprTileJP = new Sprite { name = "title_jp" };
		manager.versionText = MakeText("VersionText", canvas.transform);

		manager.iglu = Make<Iglu>("Iglu", canvas.transform);
		manager.iglu.levelText = MakeText("IgluLevelText", manager.iglu.transform);
		MakeIgluButton(manager.iglu);

		GameObject bottom = Make("BottomContents", canvas.transform);
		manager.bottomContents = (RectTransform)bottom.transform;
		Button storyMode = MakeButton("BtnStoryMode", bottom.transform, manager.OnBtnSelect_StoryMode);
		Button play = MakeButton("BtnPlay", bottom.transform, manager.GoGame);
		// The stage text and the lock image are children of the play button, so they move and hide
		// with it.
		manager.stageText = MakeText("StageText", play.transform);
		manager.imgLock = Make("ImgLock", play.transform, typeof(Image));
		Button store = MakeButton("BtnStore", bottom.transform, manager.OnBtnSelect_Store);
		Button storeIgloo = MakeButton("BtnStoreIgloo", bottom.transform, manager.OnBtnSelect_StoreIgloo);
		// The four bottom buttons of the title are grouped under fadeButtons; the setting buttons
		// made next are not in this array.
		manager.fadeButtons = new GameObject[] { storyMode.gameObject, play.gameObject, store.gameObject, storeIgloo.gameObject };
		MakeSettingButtons(canvas.transform, true);

		DailyBonusPanel dailyBonus = Make<DailyBonusPanel>("DailyBonusPanel", canvas.transform);
		dailyBonus.dayText = MakeText("DayText", dailyBonus.transform);
		dailyBonus.rewardText = MakeText("RewardText", dailyBonus.transform);
		MakeButton("BtnDailyBonusClose", dailyBonus.transform, dailyBonus.OnBtnSelect_Close);
		// The daily bonus panel starts hidden; the manager keeps a reference through which it can
		// reach the panel later.
		dailyBonus.gameObject.SetActive(false);
		manager.m_dailyBonusPanel = dailyBonus;

		PanelPrivacy privacy = Make<PanelPrivacy>("PanelPrivacy", canvas.transform);
		MakeText("PrivacyText", privacy.transform, "Privacy policy");
		Button check = MakeButton("BtnPrivacyCheck", privacy.transform, privacy.OnButtonCheck);
		privacy.imgCheck = Make("ImgCheck", check.transform, typeof(Image));
		// The accept button is kept on the panel, while the check button's image is kept as
		// imgCheck.
		privacy.btnAccept = MakeButton("BtnPrivacyAccept", privacy.transform, privacy.OnButtonIACcept);
		MakeButton("BtnPrivacyLink", privacy.transform, privacy.LinkPrivacy);
		// The privacy panel also starts hidden. The manager holds its GameObject rather than the
		// PanelPrivacy component.
		privacy.gameObject.SetActive(false);
		manager.panelPrivacy = privacy.gameObject;

		// The panel is built only when the cache is empty, so repeat visits to the title reuse the
		// first one.
		if (noAdsPanelPrefab == null)
		{
			noAdsPanelPrefab = BuildStoreNoAdsPanel();
		}
		manager.perfNoAdsPanel = noAdsPanelPrefab;

		Activate(basics);
		// The ads and analytics objects carry only their creator components and are activated
		// together with the canvas and the manager.
		Activate(canvas, managerObject, Make("AdsManager", null, typeof(AdsManagerCreator)), Make("AnalyticsManager", null, typeof(AnalyticsManagerCreator)));
	}

	/// <summary>
	/// The HUD kept across scenes: the top bar (fish, ice, igloo level), the bottom buttons (back, ad
	/// reward, settings), the toast line, the ad reward popup and the reward table (Ads.cs).
	/// </summary>
	static GameObject MakeButtonInfo()
	{
		GameObject root = Make("ButtonInfo", null, typeof(Canvas), typeof(ButtonInfo));
		// Sorting order 50 draws this canvas above any canvas with a lower sorting order.
		root.GetComponent<Canvas>().sortingOrder = 50;
		ButtonInfo info = root.GetComponent<ButtonInfo>();

		TopBar top = Make<TopBar>("TopBar", root.transform);
		top.fishText = MakeText("FishText", top.transform);
		top.iceText = MakeText("IceText", top.transform);
		top.iglooLevelText = MakeText("IglooLevelText", top.transform);
		info.top = top;

		BottomButton bottom = Make<BottomButton>("BottomButton", root.transform);
		// The back button calls ButtonInfo rather than BottomButton, although it is stored on the
		// bottom bar.
		bottom.backBtn = MakeButton("BtnBack", bottom.transform, info.OnBtnSelect_Back).gameObject;
		Button ad = MakeButton("BtnAd", bottom.transform, bottom.PlayAd);
		// adBox is the ad button's own Image component.
		bottom.adBox = ad.GetComponent<Image>();
		// Three named sprites, in the order fish, item, wait.
		bottom.sprAdBox = new Sprite[] { new Sprite { name = "ad_box_fish" }, new Sprite { name = "ad_box_item" }, new Sprite { name = "ad_box_wait" } };
		bottom.adRemainGauge = Make<Image>("AdRemainGauge", ad.transform);
		// Only a Filled image responds to fillAmount, so this type is what lets the gauge draw
		// partially.
		bottom.adRemainGauge.type = Image.Type.Filled;
		bottom.adRemainTime = MakeText("AdRemainTime", ad.transform);
		bottom.adPlayNumberPanel = Make("AdPlayNumberPanel", ad.transform);
		bottom.adPlayNumber = MakeText("AdPlayNumber", bottom.adPlayNumberPanel.transform);
		bottom.adRewardNum = MakeText("AdRewardNum", ad.transform);
		// The play-number panel is hidden at start, after its text child has been made.
		bottom.adPlayNumberPanel.SetActive(false);
		GameOptionSetting options = MakeOptionSetting(bottom.transform);
		bottom.optionSetting = options;
		// Only the option setting is listed in justTitleBtns; the ad button is not.
		bottom.justTitleBtns = new GameObject[] { options.gameObject };
		info.bottom = bottom;
		// The ad button and the options are grouped under fadeButtons on the HUD.
		info.fadeButtons = new GameObject[] { ad.gameObject, options.gameObject };

		info.toast = Make("Toast", root.transform, typeof(Image));
		info.toastText = MakeText("ToastText", info.toast.transform);

		PopupADReward adReward = Make<PopupADReward>("PopupADReward", root.transform);
		adReward.sprIcons = new Sprite[] { new Sprite { name = "icon_fish" }, new Sprite { name = "icon_item" } };
		adReward.box = Make("Box", adReward.transform, typeof(Image));
		adReward.imgIcon = Make<Image>("ImgIcon", adReward.box.transform);
		adReward.numText = MakeText("NumText", adReward.box.transform);
		MakeButton("BtnAdRewardOK", adReward.box.transform, adReward.OnButtonOK);
		adReward.gameObject.SetActive(false);
		info.popupAdReward = adReward;
		// Receives the HUD root, the bottom bar and the ad button's transform.
		MakeAdsRewardInfoPopup(root.transform, bottom, ad.transform);

		return root;
	}

	static GameOptionSetting MakeOptionSetting(Transform parent)
	{
		// Makes four toggles under one OptionSetting object: BGM, effects, push and tilt.
		GameOptionSetting options = Make<GameOptionSetting>("OptionSetting", parent);
		options.bgmButton = MakeToggle("BtnBgm", options.transform);
		options.fxButton = MakeToggle("BtnFx", options.transform);
		options.pushButton = MakeToggle("BtnPush", options.transform);
		options.tiltButton = MakeToggle("BtnTilt", options.transform);
		return options;
	}

	static OnOffButtonObject MakeToggle(string name, Transform parent)
	{
		// The button is made with no handler. The listener is added only after the
		// OnOffButtonObject exists, because it targets that component's ButtonOnOff.
		Button button = MakeButton(name, parent, null);
		button.gameObject.AddComponent<Animator>();
		OnOffButtonObject toggle = button.gameObject.AddComponent<OnOffButtonObject>();
		button.onClick.AddListener(toggle.ButtonOnOff);
		return toggle;
	}

	/// <summary>
	/// The common popup: shadow, background, text, close button, and the one- and two-button rows that
	/// PopupButton fills (m_button1 and m_button2 hold each button's slot in both rows).
	/// </summary>
	static GameObject BuildPopupDefault()
	{
		// CommonPopup and PopupButton live on the same root. The close button goes to the first,
		// and the rows of buttons go to the second.
		GameObject go = Make("Popup_Default", null, typeof(CommonPopup), typeof(PopupButton));
		CommonPopup popup = go.GetComponent<CommonPopup>();
		PopupButton buttons = go.GetComponent<PopupButton>();
		popup.m_popupShadow = Make("Shadow", go.transform, typeof(Image));
		popup.m_popupBG = Make("BG", go.transform, typeof(Image));
		popup.m_contentsText = MakeText("ContentsText", popup.m_popupBG.transform);
		popup.m_closeButton = MakeButton("BtnClose", popup.m_popupBG.transform, popup.OnBackShadowTouchClose);

		GameObject one = Make("OneButton", popup.m_popupBG.transform);
		GameObject two = Make("TwoButtons", popup.m_popupBG.transform);
		Button oneFirst = MakePopupButton(one.transform, buttons, 0);
		Button twoFirst = MakePopupButton(two.transform, buttons, 0);
		Button twoSecond = MakePopupButton(two.transform, buttons, 1);
		// m_buttonGroup[0] is the one-button row and m_buttonGroup[1] the two-button row. Each
		// button's index is its position within its own row, so the single button and the first of
		// the pair both report 0.
		buttons.m_buttonGroup = new GameObject[] { one, two };
		buttons.m_button1 = new Button[] { oneFirst, twoSecond };
		buttons.m_button2 = new Button[] { twoFirst, twoSecond };
		return AsPrefab(go);
	}

	static Button MakePopupButton(Transform parent, PopupButton buttons, int index)
	{
		// The name comes from index + 1: index 0 gives "Button1" and index 1 gives "Button2".
		Button button = MakeButton("Button" + (index + 1), parent, null);
		MakeText("BtnNameText", button.transform);
		// The helper component stores the PopupButton and the index so that a plain no-argument
		// listener can still pass the index on.
		PopupButtonIndex call = button.gameObject.AddComponent<PopupButtonIndex>();
		call.popupButton = buttons;
		call.index = index;
		button.onClick.AddListener(call.OnClick);
		return button;
	}

	static GameObject BuildSystemMessagePanel()
	{
		SystemMessagePanel panel = Make<SystemMessagePanel>("Panel_System_Message", null);
		panel.messageText = MakeText("MessageText", panel.transform);
		MakeButton("BtnOK", panel.transform, panel.OnBtnSelect_OK);
		return AsPrefab(panel.gameObject);
	}

	static GameObject BuildLockScreen(string name)
	{
		// Each lock screen is a Canvas with an Image and a LockScreen component, named after the
		// path it was registered under.
		return AsPrefab(Make(name, null, typeof(Canvas), typeof(Image), typeof(LockScreen)));
	}

	/// <summary>
	/// The no-ads offer (store item 11, $2.99, 3300 won as the fish tiers price it); the restore button
	/// stays hidden. Its animation events are empty, so its closing states' behaviours remove it.
	/// </summary>
	static GameObject BuildStoreNoAdsPanel()
	{
		StoreNoAdsPanel panel = Make<StoreNoAdsPanel>("StoreNoAdsPanel", null);
		// The "Close" trigger runs PopupAnimator and the "Destroy" trigger runs PopupDestroyer;
		// both states raise "CloseComplete".
		panel.gameObject.AddComponent<Animator>().states = new[]
		{
			new AnimatorState { trigger = "Close", events = new[] { "CloseComplete" }, behaviours = new StateMachineBehaviour[] { new PopupAnimator() } },
			new AnimatorState { trigger = "Destroy", events = new[] { "CloseComplete" }, behaviours = new StateMachineBehaviour[] { new PopupDestroyer() } },
		};
		// Store item 11, with 3300 as the default local price.
		panel.item_id = 11;
		panel.default_local_price = 3300;
		panel.price_text = MakeText("PriceText", panel.transform);
		MakeButton("BtnBuyNoAds", panel.transform, panel.OnBuyNoAdsItem);
		MakeButton("BtnNoAdsClose", panel.transform, panel.OnClosePanel);
		// The restore button is made with no handler, and only its GameObject is kept on the
		// panel.
		panel.restoreButton = MakeButton("BtnRestore", panel.transform, null).gameObject;
		return AsPrefab(panel.gameObject);
	}
}

/// <summary>
/// A popup button's click with its index, as Unity keeps a listener's int argument in the prefab:
/// PopupButton.OnBtnSelect(index).
/// </summary>
public class PopupButtonIndex : MonoBehaviour
{
	/// <summary>
	/// Both fields are set when the popup is built in MakePopupButton.
	/// </summary>
	public PopupButton popupButton;
	public int index;

	public void OnClick()
	{
		// Forwards the stored index, so the PopupButton can tell which button in a row was
		// pressed.
		popupButton.OnBtnSelect(index);
	}
}
