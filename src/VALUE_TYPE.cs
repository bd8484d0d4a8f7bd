/// <summary>
/// The tuning values of the preference scene, one StatControl slider each. The names are also the
/// PlayerPrefs keys the sliders save under, so their spelling stays as it is.
/// </summary>
public enum VALUE_TYPE
{
	NONE,
	보스_체력,
	보스_공력력_1,
	보스_공격력_2,
	보스_공격력_3,
	보스_공격_속도,
	보스_공격_투사체_개수,
	보스_공격_투사체_속도,
	플레이어_체력,
	플레이어_공격력,
	플레이어_투사체1_공격력_반영배수,
	플레이어_투사체2_공격력_반영배수,
	플레이어_투사체3_공격력_반영배수,
	보스2_공격_딜레이,
	보스2_공격후_잔류시간,
	얼음_깨짐,
	먹물_유지시간,
	틸트_감도,
}
