/*
 * Describes one stage from its key and a kind code. The kind code picks the category: below 100 is
 * a normal stage whose code is its NORMAL_STAGE_TYPE, below 1000 is a boss stage, and 1000 or more
 * is a bonus stage. Story mode also derives the name, the default file name and the field number
 * from the key.
 */
using UnityEngine;
using LitJson;

public class StageData
{
	public int			stage_key;
	
	public int			field_no;

	public int			kind_no;

	public STAGE_KIND	stage_kind;	

	public string		stage_name;
	
	public string 		fileName;

	public NORMAL_STAGE_TYPE	normal_stage_type;

	public int			bonus_stage_no;

	//	Boss 데이터
	public int			bossType;

	public int			bossLevel;

	public StageData() {}

	public StageData(JsonData mapData, GameManager.GAME_MODE mode = GameManager.GAME_MODE.STORY)
	{
		// Only story mode reads the JSON; other modes leave every field at its default.
		if(mode == GameManager.GAME_MODE.STORY)
		{
			stage_key	= JsonIO.getIntValue(mapData, "KEY", 0);
			
			kind_no		= JsonIO.getIntValue(mapData, "STAGE_KIND", 0);

			SetStageType(stage_key, kind_no, mode);
		}
	}

	public StageData(int _stage_key,int _kind_no, GameManager.GAME_MODE _mode, string _stage_name = null)
	{
		SetStageType(_stage_key, _kind_no, _mode, _stage_name);
	}

	private void SetStageType(int _stage_key,int _kind_no, GameManager.GAME_MODE _mode, string _stage_name = null)
	{
		stage_kind = STAGE_KIND.NONE;
		normal_stage_type = NORMAL_STAGE_TYPE.NORMAL_MAP;
		bossType = 0;
		bossLevel = 0;
		bonus_stage_no = 0;
		
		field_no = 0;
		
		if(_mode == GameManager.GAME_MODE.STORY)
		{
			stage_name = _stage_key.ToString();

			fileName = "stage_" + _stage_key;

			// Each field holds 25 stages: key 25 gives field 1 and key 26 gives field 2.
			field_no = (_stage_key - 1) / 25 + 1;
		}

		if(_kind_no < 100) //	일반 스테이지
		{
			stage_kind = STAGE_KIND.NORMAL_STAGE;

			normal_stage_type = (NORMAL_STAGE_TYPE)_kind_no;

			switch(normal_stage_type)
			{
				case NORMAL_STAGE_TYPE.NORMAL_MAP:
				{
					// When the stage file list has an entry for this key, that file name replaces
					// the default one.
					if(DataManager.instance != null
						&& DataManager.instance.stageDataManager != null
						&& DataManager.instance.stageDataManager.stage_file_list != null
						&& DataManager.instance.stageDataManager.stage_file_list.ContainsKey(_stage_key))
					{
						fileName = DataManager.instance.stageDataManager.stage_file_list[_stage_key];
					}

					break;
				}
				
				case NORMAL_STAGE_TYPE.SLIDE_MAP:

					if(DataManager.instance != null
						&& DataManager.instance.stageDataManager != null
						&& DataManager.instance.stageDataManager.stage_file_list != null
						&& DataManager.instance.stageDataManager.stage_file_list.ContainsKey(_stage_key))
					{
						fileName = DataManager.instance.stageDataManager.stage_file_list[_stage_key];
					}

					break;
					
				case NORMAL_STAGE_TYPE.CHALLENGE_MAP:
					fileName = "challenge_" + _stage_key;
				break;
				
				default:
					break;
			}
		}
		else if(_kind_no < 1000) //	보스 스테이지
		{
			stage_kind = STAGE_KIND.BOSS_STAGE;
		}
		else //	보너스 스테이지
		{
			stage_kind = STAGE_KIND.BONUS_STAGE;

			
			// The bonus number is the kind code's last three digits, so kind 1003 gives bonus 3
			// and file stage_bonus_3.
			bonus_stage_no	= _kind_no % 1000;

			fileName = "stage_bonus_"+bonus_stage_no;
		}
	}
}
