/*
 * Plays a rewarded Unity Ads video when one is ready and falls back to the Mobvista player
 * otherwise. Results come back through HandleShowResult and go on to AdsManager as a reward or a
 * failure message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using JetBrains.Annotations;

public class UnityAdsPlayer : MonoBehaviour {

	private static UnityAdsPlayer _instance = null;

	/// <summary>
	/// Static, so Advertisement.Initialize runs once per app run even if the component is created
	/// again.
	/// </summary>
	private static bool isInit = false;

	public static UnityAdsPlayer instance
	{
		get 
		{
			if (_instance == null) 
			{
				GameObject go = new GameObject("UnityAdsPlayer");
                _instance = go.AddComponent<UnityAdsPlayer>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;

        InitUnityAds();
	}

    private void InitUnityAds()
    {
        EFDebug.Log("InitUnityAds() : " + isInit);
        if (isInit)
        {
            return;
        }

        isInit = true;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }
 
	public void PlayAd()
	{
		if (Advertisement.IsReady () == true) {
			ShowAd ();
		} 
        else
        {
            MobvistaAdsPlayer.instance.PlayAd();
        }
	}

    private void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);

        // Requests a Mobvista video meanwhile, so the fallback has one ready.
        MobvistaAdsPlayer.instance.LoadAd();
    }

	/// <summary>
	/// Waits frame by frame while an ad is showing, then asks AdsManager for its back interstitial.
	/// </summary>
	IEnumerator _ShowAd()
	{
		while (Advertisement.isShowing)
		{
			yield return null;
		}

		AdsManager.instance.ShowBackInterstitialAd ();
	}

	void HandleShowResult (ShowResult result)
	{
		// Only Finished grants the reward; Failed and Skipped both go to OnAdFailed, each with its
		// own message.
		switch (result) {
			case ShowResult.Failed:
			{
				AdsManager.instance.OnAdFailed("Load Ads Failed!");
			}
			break;
			
			case ShowResult.Finished:
			{
				AdsManager.instance.OnAdReward ();
			}
			break;
			
			case ShowResult.Skipped:
			{
				AdsManager.instance.OnAdFailed("Play Ads Skipped!");
			}
			break;
		}
	}
}
