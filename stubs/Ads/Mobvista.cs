// Stand-in for the Mobvista SDK's Unity plugin (Mobvista, MobvistaManager, MVCampaign..., global namespace).
// Ads are a service that is not rebuilt: a rewarded video loads at once, and showing it reports it as shown
// and closed with reward data, so the reward path runs. A native ad unit that was preloaded loads one
// campaign built from that request (onNativeLoadedEvent); registering its view logs an impression.
// Every event is raised before the call returns. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MobvistaManager
{
	public class MVRewardData
	{
		public string rewardName;
	}

	public static event Action<string> onRewardedVideoLoadedEvent;
	public static event Action<string> onRewardedVideoFailedEvent;
	public static event Action onRewardedVideoShownEvent;
	public static event Action<string> onRewardedVideoShownFailedEvent;
	public static event Action<MVRewardData> onRewardedVideoClosedEvent;

	public static event Action<string> onNativeLoadedEvent;
	public static event Action<string> onNativeFailedEvent;
	public static event Action<string> onNativeDidClickEvent;
	public static event Action<string> onNativeLoggingImpressionEvent;
	public static event Action<string> onNativeRedirectionStartEvent;
	public static event Action<string> onNativeRedirectionFinishedEvent;

	internal static void RewardedVideoLoaded(string unitId) { if (onRewardedVideoLoadedEvent != null) onRewardedVideoLoadedEvent(unitId); }
	internal static void RewardedVideoShownFailed(string message) { if (onRewardedVideoShownFailedEvent != null) onRewardedVideoShownFailedEvent(message); }
	internal static void RewardedVideoShown() { if (onRewardedVideoShownEvent != null) onRewardedVideoShownEvent(); }
	internal static void RewardedVideoClosed(MVRewardData data) { if (onRewardedVideoClosedEvent != null) onRewardedVideoClosedEvent(data); }
	internal static void NativeFailed(string message) { if (onNativeFailedEvent != null) onNativeFailedEvent(message); }
	internal static void NativeLoaded(string json) { if (onNativeLoadedEvent != null) onNativeLoadedEvent(json); }
	internal static void NativeLoggingImpression(string adSource) { if (onNativeLoggingImpressionEvent != null) onNativeLoggingImpressionEvent(adSource); }
}

public enum MVAdCategory { All = 0, Game = 1, App = 2 }
public enum MVAdTemplate { BigImage = 2, MultipleImage = 3 }

public class MVNativeInfo
{
	public string adUnitId = "";
	public string fb_placement_id = "";
	public MVAdCategory adCategory = MVAdCategory.All;
	public MVAdTemplate[] supportedTemplate = { MVAdTemplate.BigImage };
}

[Serializable]
public class MVCampaign
{
	public string iconUrl;
	public string imageUrl;
	public string appName;
	public string appDesc;
	public string adCall;
	public int index;
}

[Serializable]
public class MVCampaignArrayWrapper
{
	public MVCampaign[] objects;
}

public static class MVCoverView
{
	/// <summary>An invisible button laid over a native ad; nothing is drawn and nothing touches it here.</summary>
	public class MVButton
	{
		public Action<string> Touched;
		public void DrawMVButton(Transform parent, Vector3 position, Vector2 size, Color color) { }
	}
}

public static class Mobvista
{
	static readonly HashSet<string> loadedUnits = new HashSet<string>();

	public static MVNativeInfo nativeMobInfo = new MVNativeInfo();

	public static void initMVSDK(string appId, string apiKey) { }

	public static void loadRewardedVideoPluginsForAdUnits(string[] unitIds) { }

	public static void requestRewardedVideo(string unitId)
	{
		loadedUnits.Add(unitId);
		MobvistaManager.RewardedVideoLoaded(unitId);
	}

	public static bool isVideoReadyToPlay(string unitId) { return loadedUnits.Contains(unitId); }

	public static void showRewardedVideo(string unitId, string rewardId, string userId)
	{
		if (!loadedUnits.Remove(unitId))
		{
			MobvistaManager.RewardedVideoShownFailed("no video loaded for " + unitId);
			return;
		}
		MobvistaManager.RewardedVideoShown();
		MobvistaManager.RewardedVideoClosed(new MobvistaManager.MVRewardData { rewardName = rewardId });
	}

	static readonly Dictionary<string, string> nativeRequests = new Dictionary<string, string>();
	static readonly List<MVCampaign> nativeServed = new List<MVCampaign>();

	public static void preRequestNativeAd(string unitId, string fbPlacementId, string category, MVAdTemplate[] supportedTemplate)
	{
		nativeRequests[unitId] = category + " " + string.Join(",", supportedTemplate);
	}

	public static void requestNativeAd(string unitId)
	{
		string request;
		if (!nativeRequests.TryGetValue(unitId, out request))
		{
			MobvistaManager.NativeFailed("no native ad preloaded for unit '" + unitId + "'");
			return;
		}
		var campaign = new MVCampaign { appName = "Ad for unit '" + unitId + "'", appDesc = request, adCall = "Install", index = nativeServed.Count };
		nativeServed.Add(campaign);
		MobvistaManager.NativeLoaded(JsonUtility.ToJson(new MVCampaignArrayWrapper { objects = new[] { campaign } }));
	}

	public static void registerViewNativeAd(string unitId, int x, int y, int width, int height, int index)
	{
		if (index < nativeServed.Count)
		{
			MobvistaManager.NativeLoggingImpression("Mobvista " + width + "x" + height + " #" + index);
		}
	}

	public static void unRegisterViewNativeAd(string unitId, int index) { }
}
