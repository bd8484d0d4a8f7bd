using UnityEngine;
using LitJson;

public class RewardData
{
	/// <summary>
	/// The numeric order is the stored reason code, so new reasons go just before MAX.
	/// </summary>
	public enum REASON_TYPE
	{
		NONE,
		GOLD_HEART,			// 재화 하트 상자
		BOSS_BATTLE,		// 보스전
		FIELD_REWARD,		// 러닝 수집 아이템
		CHALLENGE_MODE,		// 도전 모드
		RACE_MODE,			// 경주 모드
		DAILY_QUEST,		// 일일 퀘스트
		MAIN_QUEST,			// 주 퀘스트
		SERVICE_CHECK,		// 서비스 오픈
		EVENT,				// 이벤트
		STAGE_CLEAR,	// 스테이지 클리어
		AD_REWARD, 			// 광고 보상
		DAILY_GIFT1,		//	매일 매일 기프트1(펄 50개)
		DAILY_GIFT2,		//	매일 매일 기프트2(골드하트)
		MAX
	}

	private DataType.Item	type;
	private int				num_1;
	private int				num_2;

	public RewardData()
	{
	}

	/// <summary>
	/// The int is cast to DataType.Item without a range check.
	/// </summary>
	public RewardData(int _type, int _num_1, int _num_2)
	{
		type	= (DataType.Item)_type;
		num_1	= _num_1;
		num_2	= _num_2;
	}
}
