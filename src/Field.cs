/*
 * Fills one field page of the stage map with 25 stage buttons, binding each to its stage data and
 * the player's clear record, and later finds buttons by stage key. StageMapButtonSetting writes
 * into StageMapManager's shared state: the current stage button, the selected button, and a
 * fallback current button. It expects stageButtons to hold at least 25 slot children, each with
 * the real button as its first child.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Field : MonoBehaviour
{
    public Transform centerPoint;// 필드의 중앙 인덱스.
    public Transform stageButtons;// 스테이지 버튼이 놓일 위치.
	[HideInInspector]
	public bool isInitialed;
	[HideInInspector]
	public int fieldNo;
	
	public void StageMapButtonSetting(int _fieldNo, Dictionary<int, StageData> stageDic, GameObject buttonObject)
	{
		UserData userData = DataManager.instance.userData;
		fieldNo = _fieldNo;
		GameObject btn0 = null;

		if (stageDic == null)
		{
			EFDebug.LogError("stageDic is null");
		}

		Transform[] btnArray = new Transform[25];
		// Odd fields take the slots in child order and even fields in reverse, so stage order runs
		// the opposite way through the slots on even fields.
		if (fieldNo % 2 == 1)
		{
			for (int i = 0, j = 0; i < 25; i++, j++)
			{
				btnArray [j] = stageButtons.GetChild(i);
			}
		}
		else
		{
			
			for (int i = 24, j = 0; i >= 0; i--, j++)
			{
				btnArray [j] = stageButtons.GetChild(i);
			}
		}


		// Field n covers stage keys 25(n-1)+1 through 25n; for field 2 that is 26 to 50, and
		// stageDic must hold every one of them.
		int startKey = (fieldNo - 1) * 25 + 1;
		int endKey = startKey + 25 - 1;
		for (int i = startKey, j = 0; i <= endKey; i++, j++)
		{
            Transform btn = btnArray[j];
			GameObject btnObject = btn.GetChild(0).gameObject;
			StageButtonObject stageButton = btn.GetChild (0).GetComponent<StageButtonObject>();
			StageData stageData = stageDic [i];

			// btn0 starts as the first button, then follows the latest cleared or open stage, and
			// becomes the current button if no stage matched the global current key.
			if (btn0 == null)
			{
				btn0 = btnObject;
			}

			if (stageData.stage_key == Global.instance.currentStageKey)
			{
				StageMapManager.instance.currentStageBtn = btnObject;
			}

			if (stageButton.GetComponent<Button>().targetGraphic != null)
			{
				float rand = Random.Range(0.7f, 1.1f);
				stageButton.GetComponent<Button>().targetGraphic.transform.localScale = new Vector3(rand, rand, 1f);
			}

			StageRecordData stageRecord = userData.stageRecord.GetStageRecord(stageData.stage_key);

			// Locked or uncleared stages: only the exact open stage gets a record (created empty
			// if missing) and the last-stage effect; the others are shown without a record.
			if (stageRecord == null || stageRecord.isClear == false || stageData.stage_key > userData.stageRecord.openStageKey)
			{
				if (userData.stageRecord.openStageKey == stageData.stage_key)
				{
                    if (stageRecord == null)
                    {
                        stageRecord = userData.stageRecord.SetStageRecord(stageData.stage_key, new StageRecordData());
                    }
					stageButton.SetButton(stageData, stageRecord);
					stageButton.SetLastStageEffect(StageMapManager.instance.prefLastStageEffect);
					btn0 = btnObject;
				}
				else
				{
					stageButton.SetButton(stageData);
				}
			}
			else
			{
				stageButton.SetButton(stageData, stageRecord);
				btn0 = btnObject;
			}

			btnObject.name = "Stage_" + stageData.stage_key;
			if (StageMapManager.instance.selectedStageKey == stageData.stage_key)
			{
				StageMapManager.selectedStageButton = stageButton;
			}
		}

		buttonObject.SetActive(false);
		if (StageMapManager.instance.currentStageBtn == null)
		{
			StageMapManager.instance.currentStageBtn = btn0;
		}

		if (Global.instance.currentFieldNo == DataManager.instance.stageDataManager.GetFieldCount())
		{
		}
	}

	public GameObject FindStageButton(int stageKey)
	{
		// Scans the slots in child order and returns the first button whose key matches, or null
		// when none does.
		for (int i = 0; i < stageButtons.childCount; i++)
		{
			Transform child = stageButtons.GetChild(i);
			if (child == null)
				continue;
			Transform stageButtonObject = child.GetChild(0);
			if (stageButtonObject == null)
				continue;
			if (stageButtonObject.GetComponent<StageButtonObject>().GetStageKey() == stageKey)
			{
				return stageButtonObject.gameObject;
			}
		}
		return null;
	}
}
