// Stand-in for Google Mobile Ads (GoogleMobileAds.Api). Ads are a service that is not rebuilt: a load
// succeeds at once, and Show counts the ad as shown and closed (OnAdClosed is raised before Show returns).
// The ad units shown are recorded for tests to read. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		/// <summary>The ad unit of every interstitial shown, in order.</summary>
		public static readonly List<string> shown = new List<string>();

		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			shown.Add(adUnitId);
			Debug.Log("[ads] interstitial " + adUnitId + " shown and closed");
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
