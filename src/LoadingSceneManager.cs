/*
 * Runs the startup loading screen. After a white fade-in it initializes data and starts a
 * coroutine that loads the cloud save and fills a bar. The cloud load calls LoginStart, which logs
 * in with the stored account id or sets up a guest first. Login's first callback, AllComplete,
 * fetches notices, and its callback sets dataLoadingComplete. The bar holds just below full until
 * that flag is set; then loadingCompleteHandler loads the title scene. LoginCancel hides the bar
 * and stops the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSceneManager : CommonSceneManager
{
	public GameObject loadingBar = null;
	public Image loadingBarImage = null;
	static LoadingSceneManager _instance = null;

	bool dataLoadingComplete = false;
	Coroutine loadingBarCoroutine;

	public GameObject prefFade;
	public GameObject prefFadeWhite;
	private FadeInOut fadeWhiteObj = null;

	public static LoadingSceneManager instance
	{
		get 
		{
			
			return _instance;
		}
		set
		{
			_instance = value;
		}
	}

	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		AudioManager.instance.Init();


		loadingBarImage.fillAmount = 0;

		// The fade object is destroyed in its own completion callback before QuickStart runs.
		fadeWhiteObj = Util.ScreenFadeIn(prefFadeWhite, new System.Action(()=> 
		                                                                  { 
			Destroy(fadeWhiteObj); fadeWhiteObj = null;
			QuickStart();
		} 
		                                                                  ));
	}

	public void TitleBtnAniComplete()
	{
	}
	
	IEnumerator LazySetActive(GameObject obj, bool active, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		obj.SetActive(active);
	}
	
	IEnumerator loadingBarUpdater(System.Action handler)
	{
		CloudSaveManager.instance.LoadGame(this.LoginStart);
		
		yield return null;
		
		while (loadingBarImage.fillAmount < 1f)
		{
			yield return new WaitForEndOfFrame();
			
			// At 1.5 per second an empty bar fills in about two thirds of a second.
			loadingBarImage.fillAmount += Time.deltaTime * 1.5f;
			if (loadingBarImage.fillAmount >= 1f)
			{
				if (dataLoadingComplete == true)
				{
					break;
				}
				else
				{
					// Any step that reaches 1 before loading is flagged complete is pushed back to
					// 0.99, so the loop keeps waiting.
					loadingBarImage.fillAmount = 0.99f;
				}
			}
		}
		handler();
	}

	public void QuickStart()
	{
		DataManager.instance.initData();
		loadingBar.SetActive(true);
		loadingBarImage.fillAmount = 0;
		// Reset here, so a repeated QuickStart waits for a new completion.
		dataLoadingComplete = false;
		loadingBarCoroutine = StartCoroutine(loadingBarUpdater(loadingCompleteHandler));
	}

	void LoginCancel()
	{
		loadingBar.SetActive(false);
		
		if (loadingBarCoroutine != null)
		{
			StopCoroutine(loadingBarCoroutine);
			loadingBarCoroutine = null;
		}
	}
	
	public void OnBtnSelect_GoogleLogin()
	{
		GPGSManager.ActionLogin += OnGoogleLogIn;
	}
	
	/// <summary>
	///   Google log in was processed
	/// </summary>
	/// <param name="isLogged">If set to <c>true</c> is logged in.</param>
	public void OnGoogleLogIn(bool isLogged)
	{
		GPGSManager.ActionLogin -= OnGoogleLogIn;
	}

	void LoginStart(bool isCoudeSuccess)
	{
		string accountId = DataManager.instance.userData.account_id;

		EFDebug.Log("LoginStart() : " + accountId );
		// An empty account id goes through Join, which sets up a guest; any other id logs in
		// directly.
		if(accountId.CompareTo(string.Empty)==0)
		{
			Join();
		}
		else
		{
			GameManager.instance.Login(accountId, AllComplete, LoginCancel);
		}
	}

	public void Join()
	{
		UserData userData = DataManager.instance.userData; 
		userData.account_id = "guest";
		userData.stageRecord.RemoveData();
		userData.characterInven.RemoveData();
		userData.characterInven.AddCharacter(DataType.HeroType.PAPA_PENGUIN);
		Global.instance.characterType = DataType.HeroType.PAPA_PENGUIN;
		userData.characterInven.Save();

		// The Japanese language setting starts the guest with 600 fish; every other language
		// starts with 100.
		if(TextLocalization.GetCurLanguage() == TextLocalization.LANGUAGE_CODE.JP)
		{
			userData.fish.SetAmount(600);
		}
		else
		{
			userData.fish.SetAmount(100);
		}

		userData.fish.Save();

		GameManager.instance.Login(userData.account_id, AllComplete, LoginCancel);
	}
	
	/// <summary>
	/// Once the notices are fetched (or the fetch failed), lets the loading bar reach 1 and finish on
	/// a following frame.
	/// </summary>
	public void AllComplete()
	{
		GameManager.instance.GetNoticeInfo(() => dataLoadingComplete = true);
		// Starts right away, without waiting for the notice callback.
		PushNotificationManager.instance.Init();
	}
	

	
	public void loadingCompleteHandler()
	{
		DataManager.instance.userData.LoadUserData();
		GameSceneManager.LoadScene(GameSceneManager.TYPE.TITLE, null, null);
		
	}
	
	
	
	public void TestPlayMusic()
	{
		AudioManager.instance.Play("SOUND_EF_GOLDENHEART");
	}
	
	public void OnBtnSelect_Test_MoviePlay()
	{
	}
}
