/// <summary>
/// Kind of a stage, derived from its STAGE_KIND number in Data/stage: below 100 normal, 100 to 999
/// boss, 1000 and up bonus (StageData.SetStageType).
/// </summary>
public enum STAGE_KIND
{
	NONE,
	NORMAL_STAGE,
	BOSS_STAGE,
	BONUS_STAGE,
}
