// The rewarded-ad reward table of the HUD, built in code: the button beside the ad button that opens it, and
// the AdsRewardInfoPopup with its close button, its grid and the row it copies for each reward (an inactive
// child, as in the scene). The ad button, its gauge and the reward popup (PopupADReward) are in TitleScene.cs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	/// <summary>
	/// The reward table, kept in the HUD and shown and hidden (isDontDestroy), its rows playing the ad
	/// through the bottom bar.
	/// </summary>
	static void MakeAdsRewardInfoPopup(Transform hud, BottomButton bottom, Transform adButton)
	{
		AdsRewardInfoPopup popup = Make<AdsRewardInfoPopup>("AdsRewardInfoPopup", hud);
		popup.gameObject.AddComponent<Animator>().states = new[] { new AnimatorState { trigger = "Close", events = new[] { "CloseComplete" } } };
		popup.grid = Make("Grid", popup.transform);
		MakeButton("BtnAdsRewardInfoClose", popup.transform, popup.ClosePopup);

		Button row = MakeButton("AdsRewardInfo", popup.transform, null);
		AdsRewardInfo info = row.gameObject.AddComponent<AdsRewardInfo>();
		row.onClick.AddListener(info.OnButtonClick);
		info.BG = row.GetComponent<Image>();
		info.sprAlready = new Sprite { name = "ads_reward_already" };
		info.sprCurrent = new Sprite { name = "ads_reward_current" };
		info.sprYet = new Sprite { name = "ads_reward_yet" };
		info.orderText = MakeText("OrderText", row.transform);
		info.rewardImage = Make<Image>("RewardImage", row.transform);
		info.fishSprite = new Sprite { name = "icon_fish" };
		info.iceSprite = new Sprite { name = "icon_ice" };
		info.rewardText = MakeText("RewardText", row.transform);
		info.checkImg = MakeText("CheckImg", row.transform, "V").gameObject;
		info.popup = popup;
		info.btm = bottom;
		popup.prefAdsRewardInfo = row.gameObject;

		popup.gameObject.SetActive(false);
		MakeButton("BtnAdsRewardInfo", adButton, () => popup.OpenPopup());
	}
}
