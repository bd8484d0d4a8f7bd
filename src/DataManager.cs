/*
 * Acts as the app-wide holder for player data and all table managers. Awake sets the single
 * instance, creates empty user data and asks the platform for the locale to set the country code.
 * initData then builds every table manager once, and the lookup helpers forward to those managers,
 * returning null while they are not built.
 */
using UnityEngine;
using SA.Common.Pattern;

public class DataManager : MonoBehaviour
{
	
	/// <summary>
	/// Creating a host object runs Awake, which assigns _instance, so the getter returns the new
	/// component.
	/// </summary>
	public static DataManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject _dataManagerPrefab = new GameObject("DataManager");				
				_dataManagerPrefab.AddComponent<DataManager>();
			}
			return _instance;
		}
	}

	protected UserData _userData;
	public UserData userData
	{
		get{ return _userData;}
		set{ _userData = value;}
	}


	public MapDataManager 			mapDataManager;
	public StageDataManager 		stageDataManager;
    public StoreDataManager storeDataManager;
    public IglooDataManager iglooDataManager;
    public CharacterDataManager characterDataManager;
    public ServerSettingData serverData;
    public CloudSaveManager cloudSaveManager;

    /// <summary>
    /// Stays EN until the locale callback replaces it with the device country code.
    /// </summary>
    public string country = "EN";
		
	private static DataManager _instance = null;
	
	void Awake()
	{
		// A second instance does no setup and leaves the first as the singleton.
		if (_instance != null)
		{
			return;
		} 

		_instance = this;

		userData = new UserData();

        AndroidNativeUtility.LocaleInfoLoaded += LocaleInfoLoaded;
        AndroidNativeUtility.Instance.LoadLocaleInfo ();
	}

	private bool isLoaded = false;
		
    private void LocaleInfoLoaded(AN_Locale locale) {
        EFDebug.Log("Locale Indo:" + locale.CountryCode + "/" + locale.DisplayCountry + "  :   " + locale.LanguageCode + "/" + locale.DisplayLanguage );
        AndroidNativeUtility.LocaleInfoLoaded -= LocaleInfoLoaded;

        country = locale.CountryCode;
    }


    public void ReInitData()
    {
        isLoaded = false;
        initData();
    }
		
	/// <summary>
	/// Runs only once, until ReInitData clears the flag. Localization is reloaded before the
	/// tables, and the stage map is initialised after all managers exist.
	/// </summary>
	public void initData() {
			
			if(!isLoaded) {

                isLoaded = true;

                TextLocalization.ReLoadLanguageData();
				mapDataManager = new MapDataManager();
				stageDataManager = new StageDataManager();
				// StageDataManager's constructor only creates an empty list, so the stage JSON is
				// loaded here explicitly.
				stageDataManager.LoadStageData();
                storeDataManager = new StoreDataManager();
                iglooDataManager = new IglooDataManager();
                characterDataManager = new CharacterDataManager();
                serverData = new ServerSettingData();
            
				StageMapManager.instance.Init();
			}	
		}


    #region CHARACTER DATA
    public string GetCharacterName(int type)
    {
        return GetCharacterName((DataType.HeroType)type);
    }

    /// <summary>
    /// Returns null when the managers are not built, while the table itself returns an empty string
    /// for an unknown type.
    /// </summary>
    public string GetCharacterName(DataType.HeroType type)
    {
		if(characterDataManager==null)
		{
			return null;
		}

		if(characterDataManager.characterTable==null)
		{
			return null;
		}

        return characterDataManager.characterTable.GetCharacterName(type);
    }

    public CharacterData GetCharacterTableData(int type, int level)
    {
        return GetCharacterTableData((DataType.HeroType)type, level);
    }

    public CharacterData GetCharacterTableData(DataType.HeroType type, int level)
    {
		if(characterDataManager==null)
		{
			return null;
		}

		if(characterDataManager.characterTable==null)
		{
			return null;
		}

        return characterDataManager.characterTable.GetCharacterTableData(type, level);
    }

    public HttpData_Character GetCharacterInvenData(DataType.HeroType type)
    {
        return GetCharacterInvenData((int)type);
    }

    public HttpData_Character GetCharacterInvenData(int character_id)
    {
		if(userData==null)
		{
			return null;
		}

		if(userData.characterInven==null)
		{
			return null;
		}

        return userData.characterInven.GetCharacterInvenData(character_id);
    }

    /// <summary>
    /// Returns the first character store item whose value equals findValue, in ascending value
    /// order. initData must have run first, because the store manager is not checked for null.
    /// </summary>
    public StoreItem GetSaleDataCharacter(int findValue)
    {
        for (int i = 0; i < storeDataManager.GetDataList(DataType.Item.CHARACTER).Count; ++i)
        {
            if (storeDataManager.GetDataList(DataType.Item.CHARACTER)[i].value == findValue)
            {
                return storeDataManager.GetDataList(DataType.Item.CHARACTER)[i];
            }
        }

        return null;
    }
    #endregion
}
