/// <summary>
/// One day of the daily bonus: what it gives and how many.
/// </summary>
[System.Serializable]
public class DailyBonusReward
{
	public DAILY_BONUS_REWARD_TYPE type;
	public int count;

	public DailyBonusReward(DAILY_BONUS_REWARD_TYPE _type, int _count)
	{
		type = _type;
		count = _count;
	}
}
