/*
 * Holds game-wide session state in a lazily created plain singleton: the selected and current
 * stages, the loaded map data and the chosen character. One property reads the character choice
 * from the save file and writes it back, with NONE meaning not loaded yet. Stage maps are read as
 * JSON, preferring a copy in persistent storage over the bundled resource, and split into a header
 * and a body; EnterPlayGame and RelayPlayGame then publish that data as the loaded map before play
 * starts. Other members build resource paths and localized texts from enum values.
 */
using UnityEngine;
using UnityEngine.UI;

using SimpleAndroidNotifications;
using LitJson;
using ResourceTrey;


public class Global
{
    public int currentStageKey = 0;
    public int nextStageKey = 0;

    public int currentFieldNo = 0;
    public int nextFieldNo = 0;

    //현재 플레이 중인 스테이지.
    //이 값을 통해 스테이지 맵을 로드해야 하기 때문에, 인덱스로만 구분할 경우
    //이후 모든 로드 로직을 변경해야 한다.
    public string curStageFileName= string.Empty;

    public int targetStageKey = 0;      //선택한 스테이지

    public int lastSelectStage = 0;
    public int lastSelectField = 0;

    public StageData curStage = null;   //현재 플레이 중인 스테이지
    public StageData prevStage = null;  //전 스테이지.

    public StageRecordData curStageRecordData = null;

    //이전에 로드한 캐릭터 타입.
    public DataType.HeroType loadedHeroType;
    
    public bool isSceneTestMode = false;
    public string testSceneName = "";
    public bool isTutorialPlay = false;

    public int stageClearCount = 0;

    public bool isTryLastStage = false;

    public bool isTiltTutorialDone = false;
    public bool isTutorialTest = false;

    private GameObject lastPopup = null;

    //캐릭터 타입. 플레이를 갔다 오면 이 타입으로 다시 돌아온다.
    private DataType.HeroType	_characterType;


    public StageHeaderData loadedHeaderData = null;
    public StageBodyData loadedBodyData = null;

    public StageHeaderData currentStageHeader = null;
    public StageBodyData currentStageBody = null;

    /// <summary>
    /// Static cache of the last StageData whose map loaded, compared by reference, so loading the
    /// same stage again is skipped.
    /// </summary>
    private static StageData lastLoadedData = null;

    
    public DataType.HeroType characterType
    {
        get
        {
            // NONE triggers a load; if the save itself holds NONE, the setter ignores it and the
            // load runs again on the next read.
            if (_characterType == DataType.HeroType.NONE)
            {
                LoadCharacter();
            }

            return _characterType;
        }

        set
        {
            SaveCharacter(value);
        }
    }

    /// <summary>
    /// 값이 세팅될 때, 값의 유효성을 체크 하고 _characterType에 치환하고 파일로 저장한다.
    /// </summary>
    public void SaveCharacter(DataType.HeroType type = DataType.HeroType.NONE)
    {
        // NONE is never stored or saved, so once set the property never returns to the unloaded
        // state.
        if (type != DataType.HeroType.NONE)
        {
            _characterType = type;
            Util.ES2Save(Define.save_data_filename, "last_use_character", _characterType);
        }
    }

    public void LoadCharacter()
    {
        // Goes through the property setter, so a loaded value is saved again; PAPA_PENGUIN is used
        // when the save has no entry.
        characterType = Util.ES2Load(Define.save_data_filename, "last_use_character", DataType.HeroType.PAPA_PENGUIN);
    }

    /// <summary>
    /// Character 파일 경로만 얻어온다.
    /// </summary>
    public string GetCharacterPath(DataType.HeroType type)
    {
        // Example: POLAR_BEAR (3) gives Heroes/Hero_3, and the skeleton path below gives
        // Heroes/HeroSkeleton_3.
        string file_name = "Hero_" + (int)type;
        string filePath = Define.hero_res_path + file_name;
        return filePath;
    }

    public string GetCharacterSkeletonPath( DataType.HeroType type )
    {
        string file_name = "HeroSkeleton_" + (int)type;
        string filePath = Define.hero_res_path + file_name;
        return filePath;
    }

    /// <summary>
    /// Character 경로를 이용해 Sprite를 얻어온다.
    /// </summary>
    public Sprite GetCharacterSprite(DataType.HeroType type)
    {
        return GetCharacterSprite((int)type);
    }

    public Sprite GetCharacterSprite(int key)
    {
        string filePath = "Character/character_" + key;
        return ResourceTrey.ResourceTrey.Load<Sprite>(filePath);
    }

    public Sprite GetCostumeSprite(int key, bool isNull = false )
    {
        // Uses the same path as GetCharacterSprite, so the costume and character sprites for one
        // key are the same asset.
        string filePath = "Character/character_" + key;
      
        return ResourceTrey.ResourceTrey.Load<Sprite>(filePath);
    }

    public Sprite GetMainObjSprite(int key)
    {
        string filePath = "MainObj/main_obj_" + key;
        return ResourceTrey.ResourceTrey.Load<Sprite>(filePath);
    }

    public string GetItemTypeName(DataType.Item _type) {

        // Example: ICE (3) looks up ITEM_3, and a null or empty text falls back to NO NAME.
        string text = TextLocalization.GetLocalText("ITEM_" + (int)_type);
        if ( text != null && text.Length > 0 ) {
            return text;
        }

        return "NO NAME";
    }

    public string NotEnoughGoodsMsg(DataType.Goods _type) {

        // Only FISH has a message, taken from NOT_ENOUGH_FISH; every other type gives an empty
        // string.
        switch (_type) {
            case DataType.Goods.FISH: {
                return string.Format(TextLocalization.GetLocalText("NOT_ENOUGH_" + _type.ToString()));            
          }
        }
        return string.Empty;
    }

    public string GetRewardTypeDescription(DataType.Item _type) {

        string item = TextLocalization.GetLocalText("ITEM_DESCRIPTION_" + (int)_type );
        if (item != null && item.Length > 0 ) {
            return item;
        }
        return string.Empty;
    }

    public string GetRewardReasonName( RewardData.REASON_TYPE _type ) {

        string reasonTitle = TextLocalization.GetLocalText("REWARD_REASON_TYPE_" + (int)_type );
        if ( reasonTitle != null && reasonTitle.Length > 0 ) {
            return reasonTitle;
        }
        return string.Empty;
    }

    public void FishChargePopup () {

        // The refill button closes this popup through lastPopup, read at click time, then opens
        // the goods shop; the cancel button just closes the popup.
        GameObject popup = PopupUtil.LoadPopup(ResourceTrey.ResourceTrey.Load<GameObject>("PopupPrefab/Popup_Default"),
            TextLocalization.GetLocalText("REFILL"),
            delegate()
            {
                lastPopup.GetComponent<CommonPopup>().OnCloseAction();
                ButtonInfo.instance.OpenGoodsShop();
            },
            TextLocalization.GetLocalText("CANCEL"),
            delegate (CommonPopup p)
            {
                p.OnCloseAction();
            }
        );
        lastPopup = popup;

        if (popup != null)
        {
            Util.SetTopCanvas(popup);
            // The content is the not-enough-fish line and the charge question, separated by a
            // newline.
            PopupUtil.SetPopupContents(popup, null, string.Format("{0}\n{1}", NotEnoughGoodsMsg(DataType.Goods.FISH), TextLocalization.GetLocalText("DO_YOU_WANT_CHARGE")));
        }
    }

    public bool LoadStageData( StageData _stageData ) {

        // No stage, no map to load.
        if (_stageData == null) {
            return false;
        }

        //현재 스테이지 찾아보기 
        if (lastLoadedData == _stageData) 
        {
            return true;
		}

		string fileName = null;
		if (_stageData != null)
		{
			fileName = _stageData.fileName;
		}
        JsonData loadedHeader = null;
        JsonData loadedMapInfo = null;
        // On failure the cache and the current header and body stay as they were.
        if (LoadMapHeaderAndBody(fileName, ref loadedHeader, ref loadedMapInfo) == true) {
            currentStageHeader = new StageHeaderData(loadedHeader);
            currentStageBody = new StageBodyData(loadedMapInfo);
          
            // The cache is set only after both parts have been parsed.
            lastLoadedData = _stageData;
            return true;
        }

        return false;
    }

    public string LoadFileFromJson( string filePath, string fileName, string fileformat = ".json" ) {
        
        // Example: (MapData/stage, stage_1) checks the persistent-data file stage_1.json first,
        // then the resource MapData/stage/stage_1. The persistent lookup ignores filePath, so a
        // saved copy overrides the bundled map of the same name.
        string resPath = filePath + "/" + fileName;

        string jsonString = null;
        string nameWithFormat = fileName;
        // The extension is added only when the name does not already contain it.
        if ( nameWithFormat.IndexOf( fileformat ) < 0 ) {
            nameWithFormat += fileformat;
        }
        string newFilePath = Application.persistentDataPath + "/" + nameWithFormat;
        jsonString = FileIO.loadFileStream( newFilePath );

        if (jsonString == null)
        {
            TextAsset asset = ResourceTrey.ResourceTrey.Load<TextAsset>(resPath);
            if (asset != null)
            {
                jsonString = asset.text;
            }
        }
        if (jsonString == null)
        {
            EFDebug.Log("jsonString is null : " + resPath);
        }
        return jsonString;
    }

    public bool LoadMapHeaderAndBody( string filename, ref JsonData headerData, ref JsonData mapData ) {

        //20180320 스테이지 데이터 파일 디렉토리 변경,
		//->기본 파일은 각각 스테이지 별로 분리,
        //state의 부모 경로에 MapData 붙여줌, MapDataProvider
        string jsonString = instance.LoadFileFromJson("MapData/stage", filename, ".json");
        // Tries the stage folder first, then its parent.
        if (jsonString == null)
        {
            jsonString = instance.LoadFileFromJson("MapData", filename, ".json");
        }

        // Any missing race stage, whose name starts with stage_race, falls back to stage_race_1 in
        // both folders.
        if (jsonString == null && filename.StartsWith("stage_race") )
        {
            //레이스 스테이지 파일 없는 경우는, 레이스스테이지_1 에서 읽어오기.
            filename = "stage_race_1";
            jsonString = instance.LoadFileFromJson("MapData/stage", filename, ".json");
            if (jsonString == null)
            {
                jsonString = instance.LoadFileFromJson("MapData", filename, ".json");
            }
        }

        if (jsonString == null) {
            EFDebug.LogError("File load error : " + filename);
            return false;
        }
        
        JsonData outer_jd = JsonIO.getTextToJsonData( jsonString );

        if ( outer_jd == null ) {
            return false;
        }

        // Returns true only when both header and data are present; when data is missing,
        // headerData may still have been written before false is returned.
        if (outer_jd.Keys.Contains("header")) {
            headerData = outer_jd["header"];
        }

        if (outer_jd.Keys.Contains("data")) {
            mapData = outer_jd["data"];
        }

        if (headerData!=null && mapData!=null) {
            return true;
        }

        return false;
    }

    public void EnterPlayGame() {

        // A null current part leaves the one loaded earlier in place.
        if( currentStageHeader != null )
        {
            loadedHeaderData = currentStageHeader;
        }

        if(currentStageBody != null )
        {
            loadedBodyData = currentStageBody;
        }

        prevStage = curStage;

        // Normal stages load the play scene; bonus stages pass SceneBonusGame to the same call.
        switch ( curStage.stage_kind ) {
            case STAGE_KIND.NORMAL_STAGE: {
                GameSceneManager.LoadScene( GameSceneManager.TYPE.PLAY_GAME );
            }
            break;

            case STAGE_KIND.BOSS_STAGE: {
            }
            break;

            case STAGE_KIND.BONUS_STAGE: {
                GameSceneManager.LoadScene(GameSceneManager.TYPE.PLAY_GAME, "SceneBonusGame", null);
            }
            break;
        }

        return;
    }

    public void RelayPlayGame()
    {
        if(currentStageHeader != null)
        {
            loadedHeaderData = currentStageHeader;
        }
        if( currentStageBody != null)
        {
            loadedBodyData = currentStageBody;
        }

        prevStage = curStage;

        // Unlike EnterPlayGame, this loads no scene and hands the restart to PlayManager.
        PlayManager.instance.RelayStartGame();
    }

    private static Global _instance = null;
	/// <summary>
	/// Created on first access; as a plain class it is not tied to any scene.
	/// </summary>
	public static Global instance{	get { if(_instance == null) {_instance = new Global();} return _instance;}}
	
}
