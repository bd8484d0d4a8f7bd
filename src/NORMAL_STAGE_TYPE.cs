/// <summary>
/// Type of a normal stage: its STAGE_KIND number (0 to 99) cast as it is (StageData.SetStageType),
/// so a missing STAGE_KIND (0) is a normal map.
/// </summary>
public enum NORMAL_STAGE_TYPE
{
	NORMAL_MAP		= 0,	// "stage_<key>" or the listed "stage_<key>_*" map
	SLIDE_MAP		= 1,	// same map files as NORMAL_MAP
	CHALLENGE_MAP	= 2,	// "challenge_<key>"
}
