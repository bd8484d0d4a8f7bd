/// <summary>
/// What a day of the daily bonus gives.
/// </summary>
public enum DAILY_BONUS_REWARD_TYPE
{
	FISH,
	ICE,
}
