using UnityEngine;
using System;
using System.Collections;
using GoogleMobileAds.Api;
#if UNITY_IPHONE
#elif UNITY_ANDROID
using UnityEngine.Advertisements;
#endif

public class AdsManager : MonoBehaviour
{
    public delegate void OnInterstitialAdClosed();

	public delegate void OnPlayAdRewarded(DataType.Item type, int value);
	
	public delegate void OnPlayAdFailed(string error);

    private const string IRONSOURCE_APP_KEY = "YOUR_IRONSOURCE_APP_KEY";

	[NonSerialized]
	public bool isProtectAd;

	private DateTime _lastAdPlayedTimeCache;
	private bool _isLoadedLastAdPlayedTime;
	private int _adPlayNumberCache;
	private bool _isLoadedAdPlayNumber;

	private bool _isPlayingAd;

	private bool _isUnityAdsPlayable;

    private InterstitialAd m_interstitialAd;
    private bool _shouldShowAd = false;

    private InterstitialAd m_backInterstitialAd;

	public OnInterstitialAdClosed onInterstitialAdClosed;
	public OnPlayAdRewarded onPlayAdRewarded;
	public OnPlayAdFailed onPlayAdFailed;

	public AdsReward[] adsRewardData = new AdsReward[]
	{
        new AdsReward(1, 10, DataType.Item.FISH, 5),
        new AdsReward(2, 30, DataType.Item.FISH, 5),
        new AdsReward(3, 30, DataType.Item.ICE, 3),
        new AdsReward(4, 30, DataType.Item.FISH, 6),
        new AdsReward(5, 60, DataType.Item.FISH, 6),
        new AdsReward(6, 120, DataType.Item.ICE, 4),
		new AdsReward(7, 180, DataType.Item.FISH, 7),
		new AdsReward(8, 300, DataType.Item.FISH, 8),
		new AdsReward(9, 600, DataType.Item.ICE, 5)
	};

	private string _lastAdPlayedTimeTag = "last_ad_played_time";
	private string _adPlayNumberTag = "ad_play_number";

    private static AdsManager _instance = null;

    private string _admobAppID = "YOUR_ADMOB_APP_ID";
    private string _interstitialAd = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private string _backInterstitialAd = "YOUR_BACK_INTERSTITIAL_AD_UNIT_ID";
    public static AdsManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject adsManager = new GameObject("AdsManager");
                adsManager.AddComponent<AdsManager>();
            }

            return _instance;
        }
    }

	public AdsReward curAdRewardData
	{
		get
		{
			int idx = adPlayNumber % adsRewardData.Length;
			return adsRewardData[idx];
		}
	}

	public bool isAdPlayAvailable
	{
		get
		{
			DateTime today = DateTime.Now;

			if(today.Year != lastAdPlayedTime.Year || today.Month != lastAdPlayedTime.Month || today.Day != lastAdPlayedTime.Day)
			{
				lastAdPlayedTime = new DateTime(today.Year, today.Month, today.Day);
				adPlayNumber = 0;
			}
			else if(adPlayNumber >= adsRewardData.Length * 2)
			{
				return false;
			}

			if(lastAdPlayedTime.AddSeconds(curAdRewardData.time) <= today)
			{
				return true;
			}

			return false;
		}
	}

	public DateTime lastAdPlayedTime
	{
		get
		{
			if(_isLoadedLastAdPlayedTime == false)
			{
				_lastAdPlayedTimeCache = new DateTime(Convert.ToInt64(PlayerPrefs.GetString(_lastAdPlayedTimeTag, "0")));
				_isLoadedLastAdPlayedTime = true;
			}

			return _lastAdPlayedTimeCache;
		}
		set
		{
			_lastAdPlayedTimeCache = value;
			PlayerPrefs.SetString(_lastAdPlayedTimeTag, value.Ticks.ToString());
		}
	}

	public int adPlayNumber
	{
		get
		{
			if(_isLoadedAdPlayNumber == false)
			{
				_adPlayNumberCache = PlayerPrefs.GetInt(_adPlayNumberTag, 0);
				_isLoadedAdPlayNumber = true;
			}

			return _adPlayNumberCache;
		}
		set
		{
			_adPlayNumberCache = value;
			PlayerPrefs.SetInt(_adPlayNumberTag, value);
		}
	}

	public string adPlayNumberText
	{
		get
		{
			return((adPlayNumber % adsRewardData.Length) + 1).ToString();
		}
	}

	public int adCurrent
	{
		get
		{
			int idx = adPlayNumber % adsRewardData.Length;
			return idx;
		}
	}

	public float remainTimePercent
	{
		get
		{
			if(adPlayNumber >= adsRewardData.Length * 2)
			{
				return 0;
			}

			float remain = (float)(lastAdPlayedTime.AddSeconds(curAdRewardData.time) - DateTime.Now).TotalSeconds / curAdRewardData.time;

			return 1 - remain;
		}
	}

	public string remainTime
	{
		get
		{
			if(adPlayNumber >= adsRewardData.Length * 2)
			{
				return "Today Not \nAvailable!";
			}

			TimeSpan remains = lastAdPlayedTime.AddSeconds(curAdRewardData.time) - DateTime.Now;

			if(remains.TotalSeconds > 0)
			{
				return remains.Minutes.ToString("00") + ":" + remains.Seconds.ToString("00");
			}

			return "00:00";
		}
	}

	// Use this for initialization
	void Awake()
	{
		_instance = this;

		isProtectAd = false;
	}
	
    void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(_admobAppID);
        
        // Initialize an InterstitialAd.
        this.m_interstitialAd = new InterstitialAd(_interstitialAd);

        this.m_interstitialAd.OnAdClosed += (object sender, EventArgs e) =>
        {
            Debug.Log("OnInterstitialClosed");
			if (onInterstitialAdClosed != null)
			{
				onInterstitialAdClosed.Invoke();
				onInterstitialAdClosed = null;
			}
			GameManager.instance.NetworkLockScreen(false, "interstitial_ad");
            LoadInterstitialAd();
        };

        // Initialize an InterstitialAd.
        this.m_backInterstitialAd = new InterstitialAd(_backInterstitialAd);

        this.m_backInterstitialAd.OnAdClosed += (object sender, EventArgs e) =>
        {
            Debug.Log("OnBackInterstitialClosed");
            LoadBackInterstitalAd();
        };

        LoadInterstitialAd();
        LoadBackInterstitalAd();
    }
	
	public void PlayAd()
	{
		if(_isPlayingAd == true)
		{
			return;
		}

		isProtectAd = true;

		_isPlayingAd = true;
		GameManager.instance.NetworkLockScreen(true, null);
		_isUnityAdsPlayable = true;
		
		ShowAd();
	}
	
	private IEnumerator _PlayAd()
	{
        ShowAd();
        yield return null;
        ShowBackInterstitialAd();
    }

	private IEnumerator _TestAdReward()
	{
		yield return new WaitForSeconds(1);
		OnAdReward();
	}

	private void ShowAd()
	{
		if(_isUnityAdsPlayable)
		{
			UnityAdsPlayer.instance.PlayAd();
		}
		else
		{
			MobvistaAdsPlayer.instance.PlayAd();
		}
	}

	public void OnAdReward()
	{
		_isPlayingAd = false;

		GameManager.instance.NetworkLockScreen(false, null);

		DataType.Item itemType = curAdRewardData.itemType;
		int itemValue = curAdRewardData.itemValue;

		adPlayNumber++;

		lastAdPlayedTime = DateTime.Now;

		if(onPlayAdRewarded != null)
		{
			onPlayAdRewarded(itemType, itemValue);
		}

		//리셋
		onPlayAdRewarded = null;
		onPlayAdFailed = null;
	}

	public void OnAdFailed(string error)
	{
		_isPlayingAd = false;

		GameManager.instance.NetworkLockScreen(false, null);

		if(onPlayAdFailed != null)
		{
			onPlayAdFailed(error);
		}

		//리셋
		onPlayAdRewarded = null;
		onPlayAdFailed = null;
	}

    public void ShowInterstitialAd(bool lockscreen = false)
    {
        if(DataManager.instance.userData.cleared_stage_no.GetValue() < 4 || DataManager.instance.userData.unlock_no_ads == true)
        {
            return;
        }

        if (this.m_interstitialAd.IsLoaded())
        {
			if(lockscreen)
			{
				GameManager.instance.NetworkLockScreen(true, "interstitial_ad");
				StartCoroutine(LoadInterstitialTimeOut());
			}

            this.m_interstitialAd.Show();
        }
        else
        {
            LoadInterstitialAd();
        }
    }

	private IEnumerator LoadInterstitialTimeOut()
	{
		yield return new WaitForSeconds(3f);

		GameManager.instance.NetworkLockScreen(false, "interstitial_ad");
	}

    public void ShowBackInterstitialAd()
    {
        if (DataManager.instance.userData.unlock_no_ads == true)
        {
            return;
        }

        if (this.m_backInterstitialAd.IsLoaded())
        {
            this.m_backInterstitialAd.Show();
        }
        else
        {
            LoadBackInterstitalAd();
        }
    }

    public void LoadInterstitialAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.m_interstitialAd.LoadAd(request);
    }

    public void LoadBackInterstitalAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.m_backInterstitialAd.LoadAd(request);
    }
}
