// Stand-in for Unity Ads (UnityEngine.Advertisements). Ads are a service that is not rebuilt: once
// initialized an ad is always ready, and Show reports it as shown and watched to the end (Finished) before
// it returns, so the reward path runs. Only a test's own call can make it fail, by setting FailNextShow.
// Only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool isInitialized;
		public static bool isShowing { get; private set; }

		/// <summary>
		/// Test hook, false unless a test sets it: the next ad shown reports Failed and the flag goes back to false.
		/// </summary>
		public static bool FailNextShow { get; set; }

		public static void Initialize(string gameId) { isInitialized = true; }

		public static bool IsReady() { return isInitialized; }

		public static void Show(string placementId, ShowOptions options)
		{
			isShowing = true;
			ShowResult result = isInitialized && !FailNextShow ? ShowResult.Finished : ShowResult.Failed;
			FailNextShow = false;
			isShowing = false;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
