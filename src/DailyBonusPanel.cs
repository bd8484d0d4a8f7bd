using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title scene's daily bonus panel: the 15-day reward cycle, and the day shown when it opens.
/// Closing it raises EndEvent.
/// </summary>
public class DailyBonusPanel : MonoBehaviour
{
	public static event Action EndEvent;

	/// <summary>
	/// Days 1 to 15; every fifth day gives ice, the others fish.
	/// </summary>
	public DailyBonusReward[] rewards =
	{
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 10),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 10),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 20),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 20),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.ICE, 1),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 30),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 30),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 40),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 40),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.ICE, 2),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 50),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 50),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 60),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.FISH, 60),
		new DailyBonusReward(DAILY_BONUS_REWARD_TYPE.ICE, 3),
	};

	public Text dayText = null;
	public Text rewardText = null;

	/// <summary>
	/// The reward of a day of the cycle, 1 to 15.
	/// </summary>
	public DailyBonusReward GetRewardBonus(int day)
	{
		return rewards[day - 1];
	}

	/// <summary>
	/// Shows the panel on a day of the cycle; isGrant tells that the day's reward was just given.
	/// A day outside 1 to 15 shows no reward.
	/// </summary>
	public void Open(int day, bool isGrant)
	{
		gameObject.SetActive(true);

		if (dayText != null)
		{
			dayText.text = "Day " + day;
		}

		if (rewardText != null)
		{
			rewardText.text = string.Empty;
			if (day >= 1 && day <= rewards.Length)
			{
				DailyBonusReward reward = GetRewardBonus(day);
				rewardText.text = reward.type + " x" + reward.count + (isGrant ? " !" : string.Empty);
			}
		}
	}

	public void OnBtnSelect_Close()
	{
		gameObject.SetActive(false);

		if (EndEvent != null)
		{
			EndEvent();
		}
	}
}
