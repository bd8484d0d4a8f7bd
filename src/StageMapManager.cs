/*
 * Drives the stage-selection map. Init fills stageDic from the stage data list. InitScene then
 * runs LoadScene, which picks the current stage key from Global state, sets up the field and its
 * stage buttons, places the hero cursor and reports the scene ready. Selecting a stage moves the
 * cursor either instantly or by an iTween jump. On arrival, CursorMoveComplete leads to
 * AutoScrollComplete, which releases screen locks, signals Batch and, for plain cursor moves,
 * loads the stage data. SetStageClearData records a clear, works out the next stage and field, and
 * saves. Static fields carry the current selection across scenes. Init must run before InitScene,
 * because it sets userData, stageDataManager and stageDic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVITRO;
using static DataType;
using static Util;

public class StageMapManager : MonoBehaviour
{
    public StageMapSceneManager sceneManager = null;
    public Dictionary<int, StageData> stageDic = null;

    Transform buttonGroup = null;
    GameObject buttonObject = null;

    HeroCursor currentStageCursor = null;
    [HideInInspector]
    public GameObject currentStageBtn = null;
    /// <summary>
    /// Indexed by casting HeroType to int. LoadScene fills only slots 1 to 6.
    /// </summary>
    GameObject[] playerCursor = new GameObject[7];
    FieldMap field = null;   //스테이지 배경
    [HideInInspector]
    public static StageButtonObject selectedStageButton = null;
    [HideInInspector]
    public int selectedStageKey = 0;
    [HideInInspector]
    static public bool startPositionChange = true;    // AutoScroll 되었을 때의 시작 포지션을 정의해준다.

    /// <summary>
    /// Cursor local position saved after each finished move and restored before the next one.
    /// Vector3.zero counts as "nothing saved" in the batch path of LoadScene.
    /// </summary>
    Vector3 stageCursorLastLocalPosition = Vector3.zero;
    public static StageData curStageData = null;
    public static StageRecordData curStageRecord = null;
    private bool isJustCursorMove = false;
    private bool isCheatMove = false;
    Coroutine cursorMoveCoroutine = null;

    #region Instance
    private static StageMapManager _instance = null;
    /// <summary>
    /// Logs an error when no instance exists, but still returns null. Use instanceEnabled to test
    /// first.
    /// </summary>
    public static StageMapManager instance { get { if (_instance == null) EFDebug.LogError("StageManager is null!"); return _instance; } }
    public static bool instanceEnabled { get { return _instance != null; } }
    #endregion

    public GameObject prefLastStageEffect = null;
    public int starEffectCount = 0;

    public GameObject challengeAllClearPosition = null;
    StageDataManager stageDataManager = null;
    UserData userData = null;

    public Loading moveFieldLoading = null;

    public bool isFieldChange = false;
    bool goOpenedStage = false;

    /// <summary>
    /// Whichever StageMapManager wakes last becomes the instance.
    /// </summary>
    void Awake() { _instance = this; }

    public void Init()
    {
        stageDataManager = DataManager.instance.stageDataManager;
        userData = DataManager.instance.userData;

        prefIceCurrency = Resources.Load<GameObject>("UI/IceCurrency");

        if (stageDataManager != null)
        {
            // Entries are keyed by stage_key, so a duplicate key makes Dictionary.Add throw.
            // stageDic is created only here, so AddStageDic before Init fails.
            StageData[] dataList = stageDataManager.GetDataList(0);
            stageDic = new Dictionary<int, StageData>();

            for (int i = 0; i < dataList.Length; i++)
            {
                AddStageDic(dataList[i]);
            }
        }
    }

    public GameObject prefIceCurrency = null;

    public void InitScene()
    {
        selectedStageKey = 0;
        selectedStageButton = null;

        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // Waits one frame before looking up the scene's objects.
        yield return null;

        isJustCursorMove = false;
        ButtonInfo.instance.top.SetMode(GameManager.instance.gameMode);

        sceneManager = GameObject.Find("SceneManager").GetComponent<StageMapSceneManager>();

        field = sceneManager.fieldMap;
        prefLastStageEffect = sceneManager.prefLastStageEffect;

        currentStageCursor = sceneManager.heroCursor;

        field.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        field.scrollPanel.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        field.scrollPanel.content.anchoredPosition = Vector3.zero;

        // Key 1 is used for both values when no stage record exists.
        int openStageKey = 1;
        int lastPlayStageKey = 1;
        if (userData != null && userData.stageRecord != null)
        {
            openStageKey = userData.stageRecord.openStageKey;
            lastPlayStageKey = userData.stageRecord.lastPlayStageKey;
        }

        // Key -1 means jump to targetStageKey, and 0 means coming from the lobby. Any other key
        // returns to the last selected stage if the field is unchanged, otherwise to the last
        // played one.
        if (Global.instance.currentStageKey == -1)
        {
            Global.instance.currentStageKey = Global.instance.targetStageKey;
        }
        else if (Global.instance.currentStageKey == 0)   //로비 < 지도로 올때는 진행했던 스테이지 위치로
        {
            Global.instance.currentStageKey = openStageKey;
        }
        else
        {
            //같은 필드에서 로비로 갔다왔을 경우라면, 마지막에 선택했던 스테이지로
            if (Global.instance.lastSelectField == Global.instance.currentFieldNo)
            {
                Global.instance.currentStageKey = Global.instance.lastSelectStage;
            }
            else
            {
                Global.instance.currentStageKey = lastPlayStageKey;
            }
        }

        // Set by SetStageClearData when a clear opened a new stage. It overrides the choice above
        // once and is then reset.
        if (goOpenedStage)
        {
            Global.instance.currentStageKey = userData.stageRecord.openStageKey;
            goOpenedStage = false;
        }

        Global.instance.currentFieldNo = GameManager.instance.GetFieldNo(Global.instance.currentStageKey);

        // Each pen whose field is already open is hidden. For example, openFieldNo 3 hides pens 1
        // and 2 and leaves pen 3 shown.
        if(userData.stageRecord.openFieldNo  > 1)
        {
            field.babyPen1.SetActive(false);
        }

        if (userData.stageRecord.openFieldNo > 2)
        {
            field.babyPen2.SetActive(false);
        }

        if (userData.stageRecord.openFieldNo > 3)
        {
            field.babyPen3.SetActive(false);
        }

        FieldSet(Global.instance.currentFieldNo, true);

        // Bounded by both the data's field count and the number of field objects. Field objects
        // are 0-based, but field numbers are 1-based.
        for (int i = 0; i < DataManager.instance.stageDataManager.GetFieldCount() && i < field.fieldList.Length; i++)
        {
            field.fieldList[i].StageMapButtonSetting(i + 1, stageDic, buttonObject);
        }



        // Remembered so that the next return from the lobby can tell whether the player is still
        // on the same field.
        Global.instance.lastSelectField = Global.instance.currentFieldNo;

        // In batch runs, the saved cursor position and the selection are restored from
        // currentStageBtn before the cursor is placed.
        if (Batch.instanceEnabled && Batch.instance.IsRun())
        {
            if (stageCursorLastLocalPosition != Vector3.zero)
            {
                field.stageCursor.transform.localPosition = stageCursorLastLocalPosition;
            }

            selectedStageButton = currentStageBtn.GetComponent<StageButtonObject>();
            selectedStageKey = selectedStageButton.GetStageKey();
            SetCursorPosition(currentStageBtn, true);
        }
        else
        {
            SetCursorPosition(currentStageBtn, true);
        }

        yield return null;

        if (currentStageCursor != null)
        {
            currentStageCursor.transform.SetParent(field.stageCursor.transform);
            currentStageCursor.transform.localPosition = Vector3.zero;

            // Looks for children named hero_cursor_1 to hero_cursor_6; any that are missing leave
            // their slot null.
            for (int i = 1; i < 7; i++)
            {
                Transform heroCursor = currentStageCursor.transform.Find("hero_cursor_" + i);
                if (heroCursor != null) playerCursor[i] = heroCursor.gameObject;
            }
        }

        SetCharacterType(Global.instance.characterType);


        GameSceneManager.SceneReady(moveFieldLoading);
    }

    /// <summary>
    /// Switches the field and caches its button group and button prefab. The scene's default
    /// story-mode button is used when the field supplies none.
    /// </summary>
    private void FieldSet(int fieldNo, bool isDirectFit = false)
    {
        field.SetField(fieldNo, isDirectFit);

        buttonGroup = field.GetButtonGroup();
        buttonObject = field.GetStageButtonObject();

        if (buttonObject == null)
        {
            buttonObject = sceneManager.defaultStoryModeStageButton;
        }
    }

    private void FieldFit()
    {
        field.FitField();
    }

    /// <summary>
    /// Hides every cursor variant, then shows the one for the type. The slot for that type must
    /// already be filled, or the activation call fails.
    /// </summary>
    void SetCharacterType(HeroType type)
    {
        foreach (GameObject obj in playerCursor)
        {
            if (obj != null) obj.SetActive(false);
        }

        playerCursor[(int)type].SetActive(true);
        currentStageCursor.cursorObj = playerCursor[(int)type];
        currentStageCursor.SetIdle();
    }

    public void AutoGoNextField()
    {
    }

    public void AutoGoNextStage()
    {
        // nextStageKey comes from SetStageClearData. The cursor jumps with animation, and only
        // within the current field's buttons.
        Global.instance.currentStageKey = Global.instance.nextStageKey;
        GameObject target_stage = FindStageButton(Global.instance.currentStageKey);
        SetCursorPosition(target_stage, false);
    }

    /// <summary>
    /// Searches only the current field's button group. Each child is a frame whose first child
    /// holds the StageButtonObject. Returns null when the key is not on this field.
    /// </summary>
    public GameObject FindStageButton(int stageKey)
    {
        for (int i = 0; i < buttonGroup.childCount; i++)
        {
            Transform _frame = buttonGroup.GetChild(i);
            if (_frame == null) continue;

            Transform _button = _frame.GetChild(0);
            if (_button == null) continue;

            if (_button.GetComponent<StageButtonObject>().GetStageKey() == stageKey)
            {
                return _button.gameObject;
            }
        }
        return null;
    }

    public void MoveToWarpGate(GameObject targetGate)
    {
        JumpToStageObject(targetGate.transform.position);
    }

    /// <summary>
    /// With no target, the map lock is released and any batch command is completed, so a failed
    /// lookup does not leave the screen locked.
    /// </summary>
    void SetCursorPosition(GameObject targetStage, bool isDirectMove)
    {
        if (targetStage == null)
        {
            GameManager.instance.LockScreen(false, "map_setting");
            if (Batch.instanceEnabled && Batch.instance.IsRun()) Batch.instance.CommandComplete();
            return;
        }

        StartCoroutine(SetCursorPositionCoroutine(targetStage, isDirectMove));
    }

    IEnumerator SetCursorPositionCoroutine(GameObject targetStage, bool isDirectMove)
    {
        // Waits until the end of the frame before reading the button's cursor anchor position.
        yield return new WaitForEndOfFrame();

        GameManager.instance.LockScreen(false, "map_setting");

        selectedStageButton = targetStage.GetComponent<StageButtonObject>();
        selectedStageKey = selectedStageButton.GetStageKey();

        Global.instance.lastSelectStage = selectedStageKey;

        curStageData = selectedStageButton.GetStageData();
        curStageRecord = selectedStageButton.GetStageRecord();


        Vector3 targetPos = targetStage.GetComponent<StageButtonObject>().cursorPosition.position;
        // Resets the cursor to the last finished position, so a jump starts from where the
        // previous move ended.
        field.stageCursor.transform.localPosition = stageCursorLastLocalPosition;

        // A direct move teleports the cursor and completes as a plain move, which loads the stage
        // data. An animated move finishes through iTween calling the parameterless
        // CursorMoveComplete.
        if (isDirectMove)
        {
            field.stageCursor.transform.position = targetPos;
            stageCursorLastLocalPosition = field.stageCursor.transform.localPosition;
            CursorMoveComplete(true);
        }
        else
        {
            JumpToStageObject(targetPos);
        }
    }
    

    
    public void JumpToStageObject(Vector3 targetPosition)
    {
        // Logs the problem but does not return, so the calls below still run.
        if (field == null || field.stageCursor == null) EFDebug.LogError("field is null");

        // The "stage_jump" lock taken here is released in CursorMoveComplete(bool).
        GameManager.instance.LockScreen(true, "stage_jump");

        float moveTime = 0.8f;
        // After 0.8 s, iTween sends "CursorMoveComplete" to this gameObject by name, which reaches
        // the parameterless overload.
        iTween.MoveTo(field.stageCursor, iTween.Hash("position", targetPosition, "easetype", "easeInOutQuart", "oncompletetarget", gameObject, "oncomplete", "CursorMoveComplete", "time", moveTime));


        if (isCheatMove == false)
        {
            currentStageCursor.SetJump();
        }
    }

    /// <summary>
    /// Batch runs always complete as a plain move. Otherwise the flag set by OnSelectStage is used
    /// once and then cleared.
    /// </summary>
    public void CursorMoveComplete()
    {
        if (Batch.instanceEnabled && Batch.instance.IsRun())
        {
            CursorMoveComplete(true);
        }
        else
        {
            CursorMoveComplete(isJustCursorMove);
            isJustCursorMove = false;
        }
    }

    public void CursorMoveComplete(bool justMove)      //커서가 이동완료 후 콜백메소드, 여기에 없애면 안되는 기능을 모두 넣는다.
    {
        stageCursorLastLocalPosition = field.stageCursor.transform.localPosition;

        StopCursorMoveCoroutine();
        GameManager.instance.LockScreen(false, "stage_jump");

        // Both branches run AutoScrollComplete. The first completion also clears the static
        // startPositionChange.
        if (startPositionChange)
        {
            startPositionChange = false;
            AutoScrollComplete(justMove);
        }
        else
        {
            AutoScrollComplete(justMove);
        }
    }

    public void StopCursorMoveCoroutine()
    {
        if (cursorMoveCoroutine != null)
        {
            StopCoroutine(cursorMoveCoroutine);
        }
    }



	void AutoScrollComplete(bool justMove) 
    {
        // Releases both the setup and the stage-pass locks, but only while the screen is locked.
        if (GameManager.instance.IsScreenLocked())
        {
            GameManager.instance.LockScreen(false, "map_setting");
            GameManager.instance.LockScreen(false, "stage_pass");
        }

        if (Batch.instanceEnabled && Batch.instance.IsRun()) Batch.instance.CommandComplete();

        // Only plain cursor moves load the selected stage's data.
        if (justMove)        LoadStageMapData();
    }

    /// <summary>
    /// Also clears isCheatMove, so later jumps play the cursor's jump animation again.
    /// </summary>
    public void StageMoveComplete()      //커서가 이동완료 후 콜백메소드, 여기에 없애면 안되는 기능을 모두 넣는다.
    {
        if (GameManager.instance.IsScreenLocked()) GameManager.instance.LockScreen(false, "map_setting");
        if (GameManager.instance.IsScreenLocked()) GameManager.instance.LockScreen(false, "stage_pass");

        isCheatMove = false;

        if (Batch.instanceEnabled && Batch.instance.IsRun()) Batch.instance.CommandComplete();
    }

    public void LoadStageInfoPanel(bool isRetry = false)
    {
        if (Batch.instanceEnabled && Batch.instance.IsRun()) Batch.instance.CommandComplete();

        LoadStageMapData();
    }

    public void LoadStageMapData(StageData _stageData = null)
    {
        // Without an argument, this reads from the selected button, which must not be null.
        if (_stageData == null) _stageData = selectedStageButton.GetStageData();
        if (_stageData == null) return ;

        if (Global.instance.LoadStageData(_stageData) == false)
        {
            GameManager.instance.LoadSystemErrorPopup("Map data load error.");
            return;
        }
        Global.instance.lastSelectStage = _stageData.stage_key;

        if (GameSceneManager.GetCurrentScene() == GameSceneManager.TYPE.STAGE_MAP)
        {
            // The title is built from currentStageKey rather than from _stageData.
            if (sceneManager != null && sceneManager.stageTitleText != null) sceneManager.stageTitleText.text = GameManager.instance.MakeStageName(Global.instance.currentStageKey);

            int iglu_lv = DataManager.instance.userData.igluLevel.GetValue();
            
            // lockStageforUpgrade gives the highest stage allowed for each iglu level. For
            // example, with a limit of 20 at the current level, stage 21 shows the lock and stage
            // 20 does not.
            if (Iglu.lockStageforUpgrade[iglu_lv] < Global.instance.currentStageKey)
            {
                sceneManager.imgLock.SetActive(true);
            }
            else
            {
                sceneManager.imgLock.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns null when the prefab is null or the popup fails to load, but still completes any
    /// batch command. A selected map button takes priority over the static curStageData and
    /// curStageRecord.
    /// </summary>
    public StageInfoPanel ShowStageInfoPanel(GameObject panelPrefab)
    {
        StageInfoPanel returnPanel = null;

        if (panelPrefab != null)
        {
            GameObject panelObject = PopupUtil.LoadPopup(panelPrefab, null);

            if (panelObject != null)
            {
                returnPanel = panelObject.GetComponent<StageInfoPanel>();
                Util.SetTopCanvas(panelObject);

                panelObject.transform.localScale = Vector3.one;
                panelObject.transform.localPosition = Vector3.zero;

                if (selectedStageButton != null)
                {
                    returnPanel.SetData(selectedStageButton);          // just show 가 아닐때 맵의 선택된 스테이지 버튼 정보 사용
                }
                else
                {
                    returnPanel.SetData(curStageData, curStageRecord); // just show의 정보를 사용
                }
            }
        }

        if (Batch.instanceEnabled && Batch.instance.IsRun()) Batch.instance.CommandComplete();

        return returnPanel;
    }

    /// <summary>
    /// Calls AutoScrollComplete on its first step and ends at once.
    /// </summary>
    IEnumerator PositionUpdater(Transform __tr, GameObject targetObj, float speed, bool justMove = false)
    {
        AutoScrollComplete(justMove);
        yield break;
    }

    public void AddStageDic(StageData data)
    {
        AddStageDic(data.stage_key, data);
    }

    public void AddStageDic(int key, StageData data)
    {
        stageDic.Add(key, data);
    }

    public bool CheckMoveFieldCondition()  //필드 완료 조건
    {
        // True only when the current field's last stage has a record marked clear. That stage is
        // taken as the final entry of the field's data list.
        StageData[] dataList = stageDataManager.GetDataList(Global.instance.currentFieldNo);

        StageRecordData rd = userData.stageRecord.GetStageRecord(dataList[dataList.Length - 1].stage_key);

        if (rd == null || rd.isClear == false) return false;

        return true;
    }

    /// <summary>
    /// Always returns true after clearing isTutorialPlay. The key is not read.
    /// </summary>
    public bool CheckStartCondition(int key)      //스테이지 시작 조건
    {
        bool result = false;

        Global.instance.isTutorialPlay = false;
        result = true;

        return result;
    }

    #region OnSelectStage
    public bool OnSelectStage()
    {
        // Requires selectedStageButton to be set.
        return OnSelectStage(selectedStageButton.GetStageKey(), selectedStageButton.GetStageRecord());
    }

    // 해당 필드의 스테이지 버튼을 선택했을 때(클릭으로 커서 이동)
    public bool OnSelectStage(int id)
    {
        // Unknown keys return false. A stage with no record yet gets a fresh empty record.
        if (stageDic.ContainsKey(id) == false) return false;

        StageRecordData selectedStageRecord = userData.stageRecord.GetStageRecord(id);
        if (selectedStageRecord == null) selectedStageRecord = new StageRecordData();

        return OnSelectStage(id, selectedStageRecord);
    }

    public bool OnSelectStage(StageButtonObject stageButton)
    {
        if(stageButton == null) return false;
        return OnSelectStage(stageButton.GetStageKey(), stageButton.GetStageRecord());
    }

    public bool OnSelectStage(int stageKey, StageRecordData recordData)
    {
        if (stageDic.ContainsKey(stageKey) == false) return false;

        Global.instance.currentStageKey = stageKey;

        // On the same field, the cursor jumps with isJustCursorMove set, so the stage data loads
        // on arrival. On another field, the field is switched and the cursor is placed directly.
        if (Global.instance.currentFieldNo == GameManager.instance.GetFieldNo(stageKey))
        {
            FieldFit();

            GameObject _stageButton = FindStageButton(stageKey);
            isJustCursorMove = true;
            if (_stageButton != null) SetCursorPosition(_stageButton, false);
        }
        else
        {
            Global.instance.currentFieldNo = GameManager.instance.GetFieldNo(stageKey);

            FieldSet(Global.instance.currentFieldNo, false);

            // Field numbers start at 1, so field N is at index N - 1.
            GameObject _stageButton = field.fieldList[Global.instance.currentFieldNo - 1].FindStageButton(stageKey);

            if (_stageButton != null) SetCursorPosition(_stageButton, true);
        }

        return true;
    }

    /// <summary>
    /// Teleports the cursor without a field change. It returns true for any known key, even when
    /// its button is not on the current field.
    /// </summary>
    public bool StageMoveDirect(int stageKey)
    {
        if (stageDic.ContainsKey(stageKey) == false) return false;

        Global.instance.currentStageKey = stageKey;

        GameObject _stageButton = FindStageButton(stageKey);
        if (_stageButton != null)
        {
            SetCursorPosition(_stageButton, true);
        }

        if (Batch.instanceEnabled && Batch.instance.IsRun()) Batch.instance.CommandComplete();

        return true;
    }
    #endregion

    public bool StartStage(int key, Action<bool> handler, bool _isFreeHeart = false)  //게임시작
    {
        GameManager.instance.gameMode = GameManager.GAME_MODE.STORY;

        Global.instance.curStage = DataManager.instance.stageDataManager.GetData(key);
        Global.instance.isTutorialPlay = false;

        // isTryLastStage is true only when the stage being started is the newest opened stage.
        if (Global.instance.curStage.stage_key == userData.stageRecord.openStageKey)
        {
            Global.instance.isTryLastStage = true;
        }
        else
        {
            Global.instance.isTryLastStage = false;
        }
        
        // Always returns true, after passing the free-heart flag to the caller's handler.
        handler( _isFreeHeart );
        
        return true;
    }

    public bool GoNextStage()
    {
        bool isFinded = false;

        // Walks stageDic in its enumeration order and selects the entry that follows the one equal
        // to curStage, compared by reference. Returns false when curStage is last or not found.
        foreach (KeyValuePair<int, StageData> dic in stageDic)
        {
            StageData data = dic.Value;

            if (isFinded)
            {
                return OnSelectStage(data.stage_key);
            }

            if (Global.instance.curStage == data)        //클리어 했던 스테이지의 다음 스테이지 찾기
            {
                isFinded = true;
            }
        }

        return false;
    }

    public bool SetStageClearData()
    {
        var dm = DataManager.instance;
        var field_change = true;
        var goToAnotherField = true;

        if (DataManager.instance == null || DataManager.instance.stageDataManager == null) return false;

        StageDataManager stagedm = dm.stageDataManager;

        StageData[] dataList = stagedm.GetDataList(Global.instance.currentFieldNo);

        // cleared_stage_no only ever grows. Replaying an earlier stage leaves it unchanged.
        if (dm.userData.cleared_stage_no.GetValue() < Global.instance.curStage.stage_key)
        {
            dm.userData.cleared_stage_no.SetValue(Global.instance.curStage.stage_key);
        }

        int next_stage_key = Global.instance.curStage.stage_key;

        // For example, with 30 stages, clearing key 10 gives next key 11 and goToAnotherField
        // false. Clearing key 30 keeps the next key at 30 and leaves goToAnotherField true.
        if ( Global.instance.curStage.stage_key < dm.stageDataManager.GetStageCount())
        {
            next_stage_key += 1;

            goToAnotherField = false;
        }

        // field_change stays true only when the next key is not among the current field's stages.
        for (int i = 0; i < dataList.Length; i++)
        {
            if (next_stage_key == dataList[i].stage_key)  //아직 필드의 마지막 스테이지가 아님
            {
                field_change = false;
                break;
            }
        }
        Global.instance.nextStageKey = next_stage_key;

        goOpenedStage = false;
        // openStageKey only grows. goOpenedStage makes the next LoadScene start at the newly
        // opened stage.
        if (dm.userData.stageRecord.openStageKey < next_stage_key)
        {
            dm.userData.stageRecord.openStageKey = next_stage_key;
            goOpenedStage = true;
        }


        if (field_change)
        {
            // A new field opens only when the cleared field is the newest opened one and more
            // fields exist. For example, with 3 fields and openFieldNo 2 while on field 2,
            // openFieldNo becomes 3.
            if (Global.instance.currentFieldNo == dm.userData.stageRecord.openFieldNo && dm.userData.stageRecord.openFieldNo < dm.stageDataManager.GetFieldCount())
			{
				dm.userData.stageRecord.openFieldNo += 1;
			}

			// On the last field, nextFieldNo keeps whatever value it had before.
			if (Global.instance.currentFieldNo < dm.stageDataManager.GetFieldCount())
			{
				Global.instance.nextFieldNo = Global.instance.currentFieldNo + 1;
			}

			CutSceneManager.isFlag = true;
		}
		else
		{
			Global.instance.nextFieldNo = Global.instance.currentFieldNo;
		}

		// Saves the local stage record first, then the cloud save.
		dm.userData.stageRecord.Save();

		CloudSaveManager.instance.SaveGame();


		// Returns goToAnotherField rather than field_change, so the result is true only when the
		// cleared key was not below the total stage count.
		return goToAnotherField;
	}
}
