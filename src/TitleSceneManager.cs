/*
 * Runs the title screen. On start it shows the privacy panel when needed, starts the title music
 * and achievements, sets the title art by language, and shows the open stage with its lock state.
 * Once GPGSManager reports login complete, a coroutine either requests the cloud save or hands out
 * the daily reward, the hot time reward and a one-time offer to remove ads. The buttons here start
 * story mode, enter the open stage or open the shops. An idle timer shrinks the buttons after ten
 * seconds without a press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;

public class TitleSceneManager : CommonSceneManager 
{
	public Text versionText;
	public RectTransform bottomContents;
	public Iglu iglu;
	public GameObject title;

	private static TitleSceneManager _instance;
	public static TitleSceneManager instance { 
		get { 
			return _instance; 
		} 
		set {
			_instance = value;
		}
	}

	public Text stageText;
	public GameObject imgLock;

	/// <summary>
	/// Static, so it survives scene reloads; the ads-removal offer is reached at most once per app
	/// run.
	/// </summary>
	private static bool isFirstLogin = true;

	private void Awake()
	{
		instance = this;

        // Loading user data only when it isn't loaded yet lets the title scene be entered again
        // without reloading it.
        if (!DataManager.instance.userData.isLoaded)
        {
            DataManager.instance.userData.LoadUserData();

            // Update top value.
            ButtonInfo.instance.top.UpdateTopValueAll();
        }
    }

    private bool isCheckPrivacy()
    {

        // A stored agreement skips the country check.
        bool agree = Util.ES2Load<bool>("privacy.dat", "privacy", false);
        if (agree)
        {
            return true;
        }

        // Countries in this list, which the code marks as European, return false so that Start
        // shows the privacy panel. No agreement is saved for them here.
        switch (DataManager.instance.country)
        {
            case "GR":
            case "NL":
            case "DK":
            case "DE":
            case "LV":
            case "RO":
            case "LU":
            case "LT":
            case "MT":
            case "BE":
            case "BG":
            case "SE":
            case "ES":
            case "SK":
            case "SI":
            case "IE":
            case "EE":
            case "GB":
            case "AT":
            case "IT":
            case "CZ":
            case "HR":
            case "CY":
            case "PT":
            case "PL":
            case "FR":
            case "FI":
            case "HU":
                // 유럽
                return false;
        }

        // Any other country is saved as agreed, so later runs return true from the stored flag.
        Util.ES2Save<bool>("privacy.dat", "privacy", true);
        return true;
    }

	public Sprite sprTileKR;
	public Sprite sprTileEN;
	public Sprite sprTileJP;

	public StoreNoAdsPanel noAdsPanel;
	public GameObject perfNoAdsPanel;

	public GameObject panelPrivacy;
	void Start () 
	{
        if (!isCheckPrivacy())
            panelPrivacy.SetActive(true);
        else
            panelPrivacy.SetActive(false);

        AudioManager.instance.Init();

        GameManager.instance.SetDragThreshold();

		// Start BGM (Title).
		AudioManager.instance.Play("SOUND_BG_TITLE", null);

        // Unlock Achievement.
        GameManager.instance.UnlockAchievement("ACHIEVEMENT_ID_FIRST_PLAY");

		// Load Top Values;
		ButtonInfo.instance.top.UpdateTopValueAll();

        GameSceneManager.SceneReady();

        GameManager.instance.ShowNotice(false);

		Image titleImg = title.GetComponent<Image>();
		// Korean and Japanese get their own title sprite; every other language uses the English
		// one.
		if(TextLocalization.GetCurLanguage()==TextLocalization.LANGUAGE_CODE.KR)
			titleImg.sprite = sprTileKR;
		else if(TextLocalization.GetCurLanguage()==TextLocalization.LANGUAGE_CODE.JP)
			titleImg.sprite = sprTileJP;
		else
			titleImg.sprite = sprTileEN;

		versionText.text = string.Format("Ver {0}",Application.version);

		if(GameManager.instance.iPhoneX)
			bottomContents.sizeDelta = new Vector2(0f,-100f);

		iTween.MoveBy( title, iTween.Hash( "y", 10, "easetype", iTween.EaseType.easeInBack,"time",0.5f, "delay",2f ) );

		Global.instance.curStage = DataManager.instance.stageDataManager.GetData(DataManager.instance.userData.stageRecord.openStageKey);

		stageText.text = "Stage "+ GameManager.instance.MakeStageName(DataManager.instance.userData.stageRecord.openStageKey);

		int level = DataManager.instance.userData.igluLevel.GetValue();
		// The stage counts as locked when the igloo level's stage limit is below the open stage
		// key. For example, a limit of 10 with open stage 12 shows the lock. GoGame uses the same
		// test to refuse entry.
		if(Iglu.lockStageforUpgrade[level] < DataManager.instance.userData.stageRecord.openStageKey)
		{
			imgLock.SetActive(true);
		}
		else
		{
			imgLock.SetActive(false);
		}

		CheckAchievements();

		StartCoroutine(AfterLoginProcess());
	}
	
	/// <summary>
	/// Polls every frame until GPGSManager reports that login is complete.
	/// </summary>
	private IEnumerator AfterLoginProcess()
	{
		while(!GPGSManager.instance.bLoginComplete)
		{
			yield return null;
		}

		FacebookManager facebookManager = FacebookManager.instance;

		facebookManager.ShowNoticePopup();

		// A true result means a cloud load request was sent, and then no reward or offer runs in
		// this pass. The request is made only until one succeeds.
		if (!AutoLoadCloudSave())
		{
			// 2.5.0부터 스테이지 클리어시 보상이 없어지고, 일일 보상, 핫타임 보상으로 변경됨
			if (DailyReward()) yield break;
			if (HotTimeReward()) yield break;

			if(isFirstLogin) {
				isFirstLogin = false;

				if(!DataManager.instance.userData.unlock_no_ads) {
					GameObject go = PopupUtil.LoadPopup(perfNoAdsPanel, null);
					StoreNoAdsPanel panel = go.GetComponent<StoreNoAdsPanel>();
					if (panel != null) {
						panel.Open();
					}
				}
			}
		}
	}

	/// <summary>
	/// Waits one frame before showing the notice popup.
	/// </summary>
	private IEnumerator OnShowNoticePopup(FacebookManager manager)
	{
		yield return null;
		Debug.Log("Show Notice Popup");
		manager.ShowNoticePopup();
	}
	
	private void CheckMailbox()
	{
		NetworkAPI.instance.GetMailList();
	}
	
	public DailyBonusPanel m_dailyBonusPanel;
	private bool DailyReward()
	{
		long iServerTime = NetworkAPI.instance.serverTime;
		// Server time is in milliseconds since the Unix epoch; ServerTimeToDateTime converts it to
		// local time.
		System.DateTime dtServerTime = ServerTimeToDateTime(iServerTime);
		string dailyRewardKey = "last_daily_reward_time";
		// A missing key reads as 0, the epoch itself, which differs from today and so counts as a
		// new day.
		System.DateTime last_daily_reward_time = ServerTimeToDateTime(System.Convert.ToInt64(Util.ES2Load<string> ("save_data", dailyRewardKey,"0")));
		// Comparing year, month and day grants at most one reward per local calendar day.
		if (last_daily_reward_time.Year != dtServerTime.Year || last_daily_reward_time.Month != dtServerTime.Month || last_daily_reward_time.Day != dtServerTime.Day)
		{
			// 여기서 보상 처리.
			string rewardIndexKey = "daily_reward_index";
			// The stored index cycles from 1 to 15: a stored 0 or 15 gives 1, and a stored 14
			// gives 15.
			int dailyRewardIndex = (Util.ES2Load<int>("save_data", rewardIndexKey, 0) % 15)+1;
			DailyBonusReward reward = m_dailyBonusPanel.GetRewardBonus(dailyRewardIndex);
			if(reward.type==DAILY_BONUS_REWARD_TYPE.FISH)
			{
				DataManager.instance.userData.fish.AddAmount(reward.count);
				DataManager.instance.userData.fish.Save();
			}
			else if(reward.type==DAILY_BONUS_REWARD_TYPE.ICE)
			{
				DataManager.instance.userData.ice.AddAmount(reward.count);
				DataManager.instance.userData.ice.Save();

				//잠금 해제
				iglu.UpdateContent();
			}
			ButtonInfo.instance.top.UpdateTopValueAll();

			// When the bonus panel ends, CB_DailyRewardEnd runs the hot time check that
			// AfterLoginProcess skipped after this method returned true.
			DailyBonusPanel.EndEvent += CB_DailyRewardEnd;
			m_dailyBonusPanel.Open(dailyRewardIndex, true);

			
			// The index and the time are saved together after the grant, marking today's reward as
			// taken.
			Util.ES2Save<int>("save_data", rewardIndexKey, dailyRewardIndex);
			Util.ES2Save<string>("save_data", dailyRewardKey, iServerTime.ToString());
			return true;
		}
		return false;
	}

	public void CB_DailyRewardEnd()
	{
		HotTimeReward();
	}


	public void ShowDailyBonus()
	{
		string rewardIndexKey = "daily_reward_index";
		// Reopens the panel at the stored index modulo 15 without granting anything, passing false
		// where DailyReward passes true.
		int dailyRewardIndex = Util.ES2Load<int>("save_data", rewardIndexKey)%15;
		m_dailyBonusPanel.Open(dailyRewardIndex, false);
	}
	
	private bool HotTimeReward()
	{
		// 핫타임 보상
		long iServerTime = NetworkAPI.instance.serverTime;
		System.DateTime dtServerTime = ServerTimeToDateTime( iServerTime );
		int hotTimeType = 0;
		// Local hours 6–7, 13–14 and 19–20 map to windows 1, 2 and 3; for example, 13:30 falls in
		// window 2.
		if (dtServerTime.Hour >= 6 && dtServerTime.Hour < 8)
		{
			hotTimeType = 1;
		}
		else if (dtServerTime.Hour >= 13 && dtServerTime.Hour < 15)
		{
			hotTimeType = 2;
		}
		else if (dtServerTime.Hour >= 19 && dtServerTime.Hour < 21)
		{
			hotTimeType = 3;
		}
		if (hotTimeType > 0)
		{
			// Each window has its own saved key, so each window can pay 20 fish once per calendar
			// day.
			string hotMailTypeStr = "hot_time_reward_" + hotTimeType.ToString();
			System.DateTime lastHotMailTime = ServerTimeToDateTime(System.Convert.ToInt64(Util.ES2Load<string> ("save_data", hotMailTypeStr,"0")));
			if (dtServerTime.Year != lastHotMailTime.Year || dtServerTime.Month != lastHotMailTime.Month || dtServerTime.Day != lastHotMailTime.Day)
			{
				Util.ES2Save<string>("save_data", hotMailTypeStr, iServerTime.ToString());
				
				DataManager.instance.userData.fish.AddAmount(20);
				DataManager.instance.userData.fish.Save();
                
                
				if (ButtonInfo.instance != null)
					ButtonInfo.instance.top.UpdateTopValueAll();
				
				// The mailbox is fetched only after the hot time popup closes.
				GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("HOTTIME"), () => {
					CheckMailbox();
				});
			}
			// Returns true whenever the time is inside a window, even if that window already paid
			// out today. Outside every window, the mailbox is fetched at once instead.
			return true;
		}
		else
		{
			CheckMailbox();
			return false;
		}
	}
	
	private static string _load_cloud_save = "_load_cloud_save";
	private System.DateTime ServerTimeToDateTime(long time)
	{
		// The epoch value has an unspecified kind, which ToLocalTime treats as UTC, so the result
		// is the local time for the given milliseconds.
		return new System.DateTime( 1970, 1, 1 ).AddMilliseconds(time).ToLocalTime();
	}

	public bool AutoLoadCloudSave()
	{
		// The flag stays 0 until a load succeeds, so the request repeats on each title visit until
		// then.
		if (PlayerPrefs.GetInt(_load_cloud_save, 0) == 0)
		{
			NetworkAPI.instance.LoadData(OnLoadData);
			Debug.Log("AutoLoadCloudSave");
			return true;
		}
		return false;
	}
	
	private void OnLoadData(bool isSuccess, string resJson)
	{
		Debug.Log("OnLoadData : " + isSuccess);
		if (isSuccess == true)
		{
			// Marked done on any successful request before its content is checked, so a reply with
			// no data also stops later automatic loads.
			PlayerPrefs.SetInt(_load_cloud_save, 1);
			
			var dic = MiniJson.Deserialize(resJson) as Dictionary<string, object>;
			if (dic == null ||
				dic["success"] == null ||
				dic["info"] == null)
				return;
			
			bool success = (bool)dic["success"];
			
			int info = System.Convert.ToInt32(dic["info"]);
			
			if (success == true)
			{
				switch (info)
				{
				case 3: // NO DATA
					break;
					
				case 0: // OK
				{
						string save_detail = dic["detail"] as string;
						
						if (!string.IsNullOrEmpty(save_detail))
						{
							// The detail is a Base64 save file. It goes to a cache slot first so
							// its cleared stage can be read without touching the live save.
							byte[] detailBytes = System.Convert.FromBase64String(save_detail);
							
							Util.ES2SaveRow("save_cache_data", detailBytes);
							
							int saveStageNo = Util.ES2Load<int>("save_cache_data", "cleared_stage_no");
							long saveTime = Util.ES2Load<long>("save_cache_data", "last_save_time", 0);
							
							// Offers the cloud save only when it has cleared more stages than the
							// local save. On confirm, the bytes replace the live save and the game
							// goes back to the intro.
							if (saveStageNo > DataManager.instance.userData.cleared_stage_no.GetValue())
							{
								GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("SERVERDATA_LOAD"), () => {
									Util.ES2SaveRow("save_data", detailBytes);
									GameManager.instance.GoBackToIntro(null);
								});
								
							}
						}
					}
					break;
					
				case 1: // PARAMTER ERROR
					break;
					
				case 2: // DB ERROR
					break;
				}
			}
		}
	}

	private void CheckAchievements()
	{
		UserData userData = DataManager.instance.userData;
		// The ice amount serves as the level here. The thresholds are cumulative, so 7 ice unlocks
		// both the 1 and the 5 achievements.
		int level = DataManager.instance.userData.ice.GetAmount();
		if (level >= 1)
			GameManager.instance.UnlockAchievement("ACHIEVEMENT_ID_ICE_1");
		if (level >= 5)
			GameManager.instance.UnlockAchievement("ACHIEVEMENT_ID_ICE_5");
		if (level >= 10)
			GameManager.instance.UnlockAchievement("ACHIEVEMENT_ID_ICE_10");
		if (level >= 15)
			GameManager.instance.UnlockAchievement("ACHIEVEMENT_ID_ICE_15");
	}

	public void OnBtnSelect_StoryMode()
	{
		GameManager.instance.gameMode = GameManager.GAME_MODE.STORY;

		// When lastSelectField is 0, the open field number is used instead.
		if(Global.instance.lastSelectField!=0)
			Global.instance.currentFieldNo = Global.instance.lastSelectField;
		else
			Global.instance.currentFieldNo = DataManager.instance.userData.stageRecord.openFieldNo;

		// With the opening flag saved, story mode goes straight to the stage map; otherwise the
		// intro cut scene plays first.
		if(Util.ES2Load<bool>("config_data","openning"))
		{
		GameSceneManager.LoadScene(GameSceneManager.TYPE.STAGE_MAP);
	}
	else
	{
		CutSceneManager.SetCut(CutSceneManager.CutIndex.INTRO);
		GameSceneManager.LoadScene(GameSceneManager.TYPE.CUT_SCENE);
		}
	}

	public void GoGame()
	{
		int level = DataManager.instance.userData.igluLevel.GetValue();
		if(Iglu.lockStageforUpgrade[level] < DataManager.instance.userData.stageRecord.openStageKey)
		{
			GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("NEED_IGLOO")+"\n"+TextLocalization.GetLocalText("ICE_DESCRIPTION"));
			return;
		}

		// 게임 모드 셋팅.
		GameManager.instance.gameMode = GameManager.GAME_MODE.STORY;

		// 전역 정보 초기화.
		Global.instance.curStage = DataManager.instance.stageDataManager.GetData(DataManager.instance.userData.stageRecord.openStageKey);
		Global.instance.currentStageKey = Global.instance.curStage.stage_key;
		// The stage data must load before play; on failure an error popup shows and play is not
		// entered.
		if(!Global.instance.LoadStageData(Global.instance.curStage))
		{
			GameManager.instance.LoadSystemErrorPopup("Map data load error.");
			return;
		}

		// 스테이지 정보 셋팅.
		Global.instance.isTutorialPlay = false;
		// Marks the run as an attempt at the furthest open stage.
		if(Global.instance.curStage.stage_key == DataManager.instance.userData.stageRecord.openStageKey)
			Global.instance.isTryLastStage = true;
		else
			Global.instance.isTryLastStage = false;

		Global.instance.EnterPlayGame();
	}

	// Store.
	public void OnBtnSelect_Store()
	{
		if(ButtonInfo.instance != null)
		{
			ButtonInfo.instance.OpenShop();
		}
	}

	//Store Igloo
	public void OnBtnSelect_StoreIgloo()
	{
		if(ButtonInfo.instance != null)
		{
			ButtonInfo.instance.OpenIglooShop();
		}
	}
  
  // Ad.	
  public void OnBtnSelect_AD()
	{
	}

    // Ad.	
    public void OnApplicationPause(bool pause)
    {
        // Half of the resumes show an interstitial unless protected; the protect flag is cleared
        // on the resume, so it covers the one leave and return that follows it.
        if (!AdsManager.instance.isProtectAd && !pause)
        {
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                AdsManager.instance.ShowInterstitialAd();
            }
        }
            
        if (!pause)
        {
            AdsManager.instance.isProtectAd = false;
        }
    }	
    
    
	public GameObject[] fadeButtons;
	public bool isFadeButton= false;
	/// <summary>
	/// Counts down idle seconds; reaching zero shrinks the fade buttons.
	/// </summary>
	private float fadeTimer = 10.0f;
	public void Update()
	{
		fadeTimer -= Time.deltaTime;
		// The isFadeButton check makes FadeOutButtons run once per idle period instead of every
		// frame.
		if(fadeTimer < 0.0f && !isFadeButton)
		{
			FadeOutButtons();
		}

		// Any left button press restarts the ten-second countdown and restores the buttons if they
		// are hidden.
		if(Input.GetMouseButtonDown(0))
		{
			fadeTimer = 10.0f;
			if(isFadeButton)
			{
				FadeInButtons();
			}
		}
	}

	public void FadeOutButtons()
	{
		isFadeButton = true;
		ButtonInfo.instance.FadeOutButtons();
		for(int i=0;i<fadeButtons.Length;i++)
		{
			iTween.ScaleTo(fadeButtons[i],iTween.Hash("scale", new Vector3(0.0f,0.0f,0.0f),"time",0.2f, "easetype", iTween.EaseType.linear));
		}
	}

	public void FadeInButtons()
	{
		isFadeButton = false;
		ButtonInfo.instance.FadeInButtons();
		for(int i=0;i<fadeButtons.Length;i++)
		{
			// Stops any shrink that is still running so it cannot fight the scale back to full
			// size.
			iTween.Stop(fadeButtons[i]);
			iTween.ScaleTo(fadeButtons[i],iTween.Hash("scale", new Vector3(1.0f,1.0f,1.0f),"time",0.2f, "easetype", iTween.EaseType.easeOutBack));
		}
	}
}
