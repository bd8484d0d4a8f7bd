using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with the selected stage's record, opened by StageMapManager.ShowStageInfoPanel. Its play
/// button starts the stage through StageMapManager.StartStage; its close button is the inherited
/// OnCloseAction.
/// </summary>
public class StageInfoPanel : CommonPopupPanel
{
	public Text stageNameText;
	public Text fishText;
	public Text scoreText;
	public GameObject clearObject;
	public GameObject iceObject;
	public Button playButton;

	private StageData stageData = null;
	private StageRecordData stageRecord = null;

	public void SetData(StageButtonObject stageButton)
	{
		if (stageButton == null)
		{
			SetData(null, null);
			return;
		}

		SetData(stageButton.GetStageData(), stageButton.GetStageRecord());
	}

	/// <summary>
	/// A null record is a stage that is still locked: it shows an empty record and cannot be
	/// played.
	/// </summary>
	public void SetData(StageData _stageData, StageRecordData _stageRecord)
	{
		stageData = _stageData;
		stageRecord = _stageRecord;

		StageRecordData record = stageRecord != null ? stageRecord : new StageRecordData();

		if (stageNameText != null)
		{
			stageNameText.text = stageData != null ? GameManager.instance.MakeStageName(stageData.stage_key) : string.Empty;
		}

		if (fishText != null) fishText.text = record.totalFish.ToString();
		if (scoreText != null) scoreText.text = record.score.ToString();
		if (clearObject != null) clearObject.SetActive(record.isClear);
		if (iceObject != null) iceObject.SetActive(record.isGotIce);

		if (playButton != null)
		{
			playButton.interactable = stageData != null && stageRecord != null;
		}
	}

	/// <summary>
	/// The igloo level caps the playable stages, as on the title; past the cap a popup explains it
	/// and the stage does not start.
	/// </summary>
	public void OnBtnSelect_Play()
	{
		if (stageData == null || stageRecord == null)
		{
			return;
		}

		int iglu_lv = DataManager.instance.userData.igluLevel.GetValue();
		if (Iglu.lockStageforUpgrade[iglu_lv] < stageData.stage_key)
		{
			GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("NEED_IGLOO") + "\n" + TextLocalization.GetLocalText("ICE_DESCRIPTION"));
			return;
		}

		if (StageMapManager.instance.CheckStartCondition(stageData.stage_key) == false)
		{
			return;
		}

		StageMapManager.instance.StartStage(stageData.stage_key, StartGame);
	}

	/// <summary>
	/// Handler for StartStage, which has set Global.curStage. The stage's map is loaded here,
	/// which does nothing more when selecting the stage has loaded it already.
	/// </summary>
	private void StartGame(bool isFreeHeart)
	{
		if (Global.instance.LoadStageData(Global.instance.curStage) == false)
		{
			GameManager.instance.LoadSystemErrorPopup("Map data load error.");
			return;
		}

		ClosePopup();

		Global.instance.EnterPlayGame();
	}
}
