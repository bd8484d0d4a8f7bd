/*
 * Plays rewarded videos through the Mobvista SDK and reports each result to AdsManager. Awake
 * initializes the SDK and subscribes the video event handlers, Start registers the reward unit and
 * requests a first video, and every close requests the next one so a video is usually ready.
 * PlayAd shows a ready video at once; otherwise it requests one and reports a failure right away
 * instead of waiting. The _shouldBeShown flag, set by LoadAd, decides whether a later load result
 * is acted on.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using JetBrains.Annotations;

public class MobvistaAdsPlayer : MonoBehaviour {

	private static MobvistaAdsPlayer _instance = null;
	private const string MVSDKApplicationIdForAndroid = "YOUR_ANDROID_APPLICATION_ID";

	private const string MVSDKApiKey = "YOUR_MVSDK_API_KEY"; //应用管理页面 应用应用设置的SDK Key，在管理后台的app管理点开编辑
	private const string MVSDKAppID = "YOUR_MVSDK_APP_ID";  //AppId 应用ID，获取此参数在管理后台的app管理点开编辑

	private const string KRewardUnitID = "YOUR_REWARD_UNIT_ID";
	public string _userId = "";
	public const string _mobvistaAdUnitID = KRewardUnitID;

	/// <summary>
	/// When true, the next loaded video is shown at once and a load failure is reported; when
	/// false, a load only prepares a video.
	/// </summary>
	private bool _shouldBeShown = false;

	public static MobvistaAdsPlayer instance
	{
		get 
		{
			// AddComponent runs Awake, which sets _instance, so the new component is returned.
			if (_instance == null) 
			{
				GameObject go = new GameObject("AdsPlayer");
                go.AddComponent<MobvistaAdsPlayer>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		// Handlers are attached once per component and detached in OnDestroy, so the component
		// made after a scene change does not leave a second set behind.
		_instance = this;
        InitMVSDK();
	}

    private void InitMVSDK()
    {
        // Initializes the SDK before the event handlers are attached.
        Mobvista.initMVSDK(MVSDKAppID, MVSDKApiKey);
        
        MobvistaManager.onRewardedVideoClosedEvent += onAdClose;
        MobvistaManager.onRewardedVideoFailedEvent += onVideoLoadFail;
        MobvistaManager.onRewardedVideoLoadedEvent += onVideoLoadSuccess;
        MobvistaManager.onRewardedVideoShownEvent += onAdShow;
        MobvistaManager.onRewardedVideoShownFailedEvent += onShowFail;
    }

    /// <summary>
    /// Removing the same handlers stops a destroyed component from receiving SDK events.
    /// </summary>
    void OnDestroy()
    {
        MobvistaManager.onRewardedVideoClosedEvent -= onAdClose;
        MobvistaManager.onRewardedVideoFailedEvent -= onVideoLoadFail;
        MobvistaManager.onRewardedVideoLoadedEvent -= onVideoLoadSuccess;
        MobvistaManager.onRewardedVideoShownEvent -= onAdShow;
        MobvistaManager.onRewardedVideoShownFailedEvent -= onShowFail;
    }

    /* 视频加载成功的广播 */
    void onVideoLoadSuccess(string message)
    {
        Debug.Log("RewardWallLoadSuccess:" + message);

        if(_shouldBeShown){
            OnAdLoaded();
        }

    }

    /* 视频展示失败的广播，具体原因看log和失败code查看错误信息 */
    void onShowFail(string errorMessage)
    {
        Debug.Log("RewardWallShowFail:" + errorMessage);
        // A show failure is always reported, unlike a load failure, which counts only when a show
        // was waiting on it.
        OnAdFailedToLoad(errorMessage);
    }

    /* 视频加载失败的广播，具体原因看log和失败code查看错误信息 */
    void onVideoLoadFail(string message)
    {
        Debug.Log("RewardWallVideoLoadFail:" + message);
        if( _shouldBeShown ){
            OnAdFailedToLoad(message);
        }
    }

    /* 视频展示成功的广播 */
    void onAdShow()
    {
        Debug.Log("RewardWallAdShow");
    }

    /* 视频展示之后，关闭的广播 rewardInfo奖励记录*/
    void onAdClose(MobvistaManager.MVRewardData rewardInfo)
    {
        // The reward is granted only when the SDK passes reward data. A close with null data gives
        // nothing and is reported as a skipped ad, as UnityAdsPlayer reports one.
        if (rewardInfo != null)
        {
            Debug.Log("RewardWallOnVideoAdClosed" + ":" + rewardInfo.rewardName);
            OnAdRewarded();
        }
        else
        {
            AdsManager.instance.OnAdFailed("Play Ads Skipped!");
        }
        // Requests the next video after every close, whether or not a reward was given.
        LoadAd();
    }

    /* 视频展示后的点击回调 */
    void onVideoAdClicked(string unitId)
    {
        Debug.Log("RewardWallAdDidClick,unitId:"+unitId);
    }

    void Start()
    {
        // Registers the reward unit with the plugin before the first request.
        Mobvista.loadRewardedVideoPluginsForAdUnits(new string[] {KRewardUnitID});
        LoadAd();
    }

    private void OnAdRewarded() {
        AdsManager.instance.OnAdReward();
    }

    private void OnAdLoaded() {
        ShowAd();
    }

    private void OnAdClosed() {
        LoadAd();
    }

    private void OnAdFailedToLoad(string result) {
        AdsManager.instance.OnAdFailed("Load Ads Failed!\n(" + result + ")");
    }

    public void PlayAd()
	{
		if (Mobvista.isVideoReadyToPlay(_mobvistaAdUnitID) == true) {
			ShowAd ();
		} else {
			// The new request keeps the default flag, so it only prepares a video for a later
			// PlayAd call.
			LoadAd ();
            OnAdFailedToLoad("Load Ads Failed!");
        }
	}

    private void ShowAd() {
        Mobvista.showRewardedVideo(_mobvistaAdUnitID, "rewardid", "userId");
    }

    public void LoadAd(bool shouldBeShown = false)
    {
        // Each request overwrites the flag, so only the latest call decides what happens when a
        // request completes.
        _shouldBeShown = shouldBeShown;
        Mobvista.requestRewardedVideo(_mobvistaAdUnitID);
	}

    private static string AUTHORITY_KEY_ALL_INFO = "authority_all_info";
    private static string AUTHORITY_KEY_GENERAL_DATA = "authority_general_data";
    private static string AUTHORITY_KEY_DEVICE_ID = "authority_device_id";
    private static string AUTHORITY_KEY_GPS = "authority_gps";
    private static string AUTHORITY_KEY_IMEI_MAC = "authority_imei_mac";
    private static string AUTHORITY_KEY_ANDROID_ID = "authority_android_id";
    private static string AUTHORITY_KEY_APP_LIST = "authority_applist";
    private static string AUTHORITY_KEY_APP_DOWNLOAD = "authority_app_download";
    private static string AUTHORITY_KEY_APP_PROGRESS = "authority_app_progress";
    private static string IS_SWITCH_ON = "ON";
    private static string IS_SWITCH_OFF = "OFF";
}
