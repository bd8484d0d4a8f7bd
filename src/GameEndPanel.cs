/*
 * Base for end-of-game panels. It caches the DataManager on Awake and lets subclasses prepare data
 * through SettingData. It also gives retry and return-to-title actions. SettingData does nothing
 * when there is no current stage. In story mode it registers a blank stage record when none
 * exists, so later reads find one.
 */
using UnityEngine;

public class GameEndPanel : IngameController
{
    protected DataManager dataManager;

    private void Awake()
    {
        this.dataManager = DataManager.instance;
    }

    /// <summary> 데이터셋팅 </summary>
    protected virtual void SettingData()
    {
		if (Global.instance.curStage == null) {
			return;
		}

		if ((int)GameManager.instance.gameMode == (int)GameManager.GAME_MODE.STORY
			&& Global.instance.curStageRecordData == null) {
			EFDebug.LogWarning("Global.instance.curStageRecordData is null");
			EFDebug.LogWarning("GameEndPanel.cs::SettingData()");

			if (Global.instance.curStageRecordData == null) {
				Global.instance.curStageRecordData = DataManager.instance.userData.stageRecord.SetStageRecord(Global.instance.curStage.stage_key, new StageRecordData());
			}
		}
    }

    public void GoRetry()
	{
		// The current scene is reloaded only when the start condition for the heart status passes;
		// otherwise the button does nothing.
		if (StageMapManager.instance.CheckStartCondition((int)PlayManager.STATUS_KEY.heart)) {
			GameSceneManager.LoadScene(GameSceneManager.GetCurrentScene());
		}
    }

    public void OnBtnSelect_GoTitle()
    {
		GameSceneManager.LoadScene(GameSceneManager.TYPE.TITLE);
    }
}
