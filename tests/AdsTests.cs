using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rewarded ads from the HUD's bottom bar (title and stage map): the reward, the cooldown schedule, the daily
/// cap and its reset at local midnight, the reward table; and the interstitial on resuming the title. The ad
/// times follow the wall clock, so tests move the last play time instead of waiting.
/// </summary>
public class AdsTests
{
	static AdsManager Ads { get { return AdsManager.instance; } }
	static BottomButton Bar { get { return ButtonInfo.instance.bottom; } }
	static PopupADReward RewardPopup { get { return ButtonInfo.instance.popupAdReward; } }
	static int Fish { get { return DataManager.instance.userData.fish.GetAmount(); } }

	static void StartTitle(GameRun run, int cleared = 0)
	{
		Util.ES2Save("save_data", "cleared_stage_no", cleared);
		Util.ES2Save("config_data", "openning", true);
		run.StartUntil("Title");
		Engine.RunFrames(2);
	}

	/// <summary>A second of frames: the bottom bar polls the ad state.</summary>
	static void Poll()
	{
		Engine.RunFrames(60);
	}

	static bool Message(string text)
	{
		return UnityEngine.Object.FindObjectsOfType<SystemMessagePanel>().Any(p => p.messageText.text == text);
	}

	/// <summary>The reward popup's OK, and the frames until it hands the reward over.</summary>
	static void TakeReward()
	{
		Assert.True(GameRun.Press("BtnAdRewardOK"));
		Engine.RunFrames(30);
		Assert.False(RewardPopup.gameObject.activeSelf);
	}

	[Fact]
	public void AdFromTheBottomBarOnTitleAndStageMapGivesItsRewardOnOk()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Poll();
			Assert.Equal("Ready!", Bar.adRemainTime.text);
			Assert.Equal("x5", Bar.adRewardNum.text);
			int fish = Fish;

			Assert.True(GameRun.Press("BtnAd"));
			Assert.True(RewardPopup.gameObject.activeSelf);
			Assert.Equal("x 5", RewardPopup.numText.text);
			Assert.Equal(1, PlayerPrefs.GetInt("ad_play_number"));
			Assert.True((DateTime.Now - Ads.lastAdPlayedTime).TotalSeconds < 5);
			Assert.Equal(fish, Fish);
			TakeReward();
			Assert.Equal(fish + 5, Fish);
			Assert.Equal(fish + 5, Util.ES2Load<int>("save_data", "fish"));
			Assert.Equal((fish + 5).ToString(), ButtonInfo.instance.top.fishText.text);

			// The second ad, on the stage map once its 30 s are over: fish again, then ice for the third.
			Assert.True(GameRun.Press("BtnStoryMode"));
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "StageMap", 10));
			Ads.lastAdPlayedTime = DateTime.Now.AddSeconds(-30);
			Poll();
			Assert.Equal("Ready!", Bar.adRemainTime.text);
			Assert.True(GameRun.Press("BtnAd"));
			TakeReward();
			Assert.Equal(fish + 10, Fish);
			Assert.Equal(2, Ads.adPlayNumber);
			Assert.Equal(DataType.Item.ICE, Ads.curAdRewardData.itemType);

			// The fallback network's player, made again on the map, counts its ad once.
			MobvistaAdsPlayer.instance.PlayAd();
			Assert.Equal(3, Ads.adPlayNumber);
		}
	}

	[Fact]
	public void AFailedAdSaysSoAndCountsNothing()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Advertisement.FailNextShow = true;
			Assert.True(GameRun.Press("BtnAd"));
			Engine.RunFrames(2);
			Assert.True(Message("Play Ad Failed!"));
			Assert.False(RewardPopup.gameObject.activeSelf);
			Assert.Equal(0, Ads.adPlayNumber);

			// Not left playing: the next ad runs.
			Assert.True(GameRun.Press("BtnAd"));
			Assert.True(RewardPopup.gameObject.activeSelf);
			Assert.Equal(1, Ads.adPlayNumber);
		}
	}

	[Fact]
	public void EachRewardWaitsItsCooldownAndTheScheduleCyclesAfterNine()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.True(GameRun.Press("BtnAd"));
			TakeReward();
			Poll();
			Assert.Contains(Bar.adRemainTime.text, new[] { "00:29", "00:30" });
			Assert.True(Bar.adRemainGauge.fillAmount < 0.1f);
			Assert.Equal(Bar.sprAdBox[2], Bar.adBox.sprite);
			Assert.Equal("", Bar.adRewardNum.text);
			Assert.False(Bar.adPlayNumberPanel.activeSelf);

			Assert.True(GameRun.Press("BtnAd"));
			Assert.True(Message(TextLocalization.GetLocalText("NO_ADS")));
			Assert.False(RewardPopup.gameObject.activeSelf);
			Assert.Equal(1, Ads.adPlayNumber);

			// The ninth reward waits 10 minutes; the tenth starts the table again with 10 s and 5 fish.
			Ads.adPlayNumber = 8;
			Ads.lastAdPlayedTime = DateTime.Now.AddSeconds(-540);
			Assert.False(Ads.isAdPlayAvailable);
			Assert.Contains(Ads.remainTime, new[] { "00:59", "01:00" });
			Ads.adPlayNumber = 9;
			Ads.lastAdPlayedTime = DateTime.Now.AddSeconds(-9);
			Assert.False(Ads.isAdPlayAvailable);
			Ads.lastAdPlayedTime = DateTime.Now.AddSeconds(-10);
			Poll();
			Assert.Equal("Ready!", Bar.adRemainTime.text);
			Assert.Equal("x5", Bar.adRewardNum.text);
			Assert.Equal(Bar.sprAdBox[0], Bar.adBox.sprite);
		}
	}

	[Fact]
	public void EighteenPlaysEndTheDayUntilLocalMidnight()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Ads.adPlayNumber = 18;
			Ads.lastAdPlayedTime = DateTime.Today;
			Poll();
			Assert.Equal("Today Not \nAvailable!", Bar.adRemainTime.text);
			Assert.Equal(0f, Bar.adRemainGauge.fillAmount);
			Assert.True(GameRun.Press("BtnAd"));
			Assert.True(Message(TextLocalization.GetLocalText("NO_ADS")));
			Assert.Equal(18, PlayerPrefs.GetInt("ad_play_number"));

			// The same count, last played just before midnight: a new day starts again at the first reward.
			Ads.lastAdPlayedTime = DateTime.Today.AddSeconds(-1);
			Poll();
			Assert.Equal("Ready!", Bar.adRemainTime.text);
			Assert.Equal(0, PlayerPrefs.GetInt("ad_play_number"));
			Assert.Equal(DateTime.Today, Ads.lastAdPlayedTime);
		}
	}

	[Fact]
	public void RewardTableMarksTheRowsAndItsCurrentRowPlaysTheAd()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.True(GameRun.Press("BtnAdsRewardInfo"));
			AdsRewardInfoPopup table = UnityEngine.Object.FindObjectOfType<AdsRewardInfoPopup>();
			Assert.Equal(new[] { "No.1", "No.2", "No.3", "No.4", "No.5", "No.6", "No.7", "No.8", "No.9" }, table.list.Select(r => r.orderText.text));
			Assert.Equal(new[] { "X5", "X5", "X3", "X6", "X6", "X4", "X7", "X8", "X5" }, table.list.Select(r => r.rewardText.text));
			Assert.Equal(table.list[2].iceSprite, table.list[2].rewardImage.sprite);
			Assert.Equal(AdsRewardInfo.TYPE.CURRENT, table.list[0].type);
			Assert.All(table.list.Skip(1), r => Assert.Equal(AdsRewardInfo.TYPE.YET, r.type));

			Assert.True(table.list[0].GetComponent<Button>().Press());
			Engine.RunFrames(2);
			Assert.False(table.gameObject.activeSelf);
			Assert.Equal("x 5", RewardPopup.numText.text);
			TakeReward();

			Assert.True(GameRun.Press("BtnAdsRewardInfo"));
			Assert.Same(table, UnityEngine.Object.FindObjectOfType<AdsRewardInfoPopup>());
			Assert.Equal(9, table.list.Count);
			Assert.Equal(new[] { AdsRewardInfo.TYPE.ALREADY, AdsRewardInfo.TYPE.CURRENT, AdsRewardInfo.TYPE.YET }, table.list.Take(3).Select(r => r.type));
			Assert.True(table.list[0].checkImg.activeSelf);
			Assert.True(GameRun.Press("BtnAdsRewardInfoClose"));
			Engine.RunFrames(2);
			Assert.False(table.gameObject.activeSelf);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void ResumeShowsTheInterstitialHalfTheTimeFromStageFourExceptRightAfterARewardedAd()
	{
		using (var run = new GameRun())
		{
			StartTitle(run, 4);
			UnityEngine.Random.InitState(12);
			InterstitialAd.shown.Clear();
			for (int i = 0; i < 20; i++)
			{
				Engine.ApplicationPause(true);
				Engine.ApplicationPause(false);
			}
			Assert.InRange(InterstitialAd.shown.Count, 8, 12);
			Assert.All(InterstitialAd.shown, unit => Assert.Equal("YOUR_INTERSTITIAL_AD_UNIT_ID", unit));

			// The leave and return for a rewarded ad are the ad's own: no interstitial.
			Assert.True(GameRun.Press("BtnAd"));
			InterstitialAd.shown.Clear();
			Engine.ApplicationPause(true);
			Engine.ApplicationPause(false);
			Assert.Empty(InterstitialAd.shown);
			Assert.Empty(Engine.errors);
		}
	}

	[Theory]
	[InlineData(3, false)]
	[InlineData(4, true)]
	public void NoInterstitialBeforeStageFourOrWithNoAds(int cleared, bool noAds)
	{
		using (var run = new GameRun())
		{
			StartTitle(run, cleared);
			DataManager.instance.userData.unlock_no_ads = noAds;
			InterstitialAd.shown.Clear();
			for (int i = 0; i < 20; i++)
			{
				Engine.ApplicationPause(false);
			}
			Assert.Empty(InterstitialAd.shown);
		}
	}
}
