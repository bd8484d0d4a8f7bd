// Stand-in for Stan's Assets Android Native (global namespace): the device locale, local notifications and
// Google Analytics. No device is here: the locale comes from a setting, notifications and analytics are
// kept in memory. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>The device's locale as the native side reports it.</summary>
public class AN_Locale
{
	public string CountryCode { get; private set; }
	public string DisplayCountry { get; private set; }
	public string LanguageCode { get; private set; }
	public string DisplayLanguage { get; private set; }

	/// <summary>
	/// The country is the UNITY_COUNTRY environment variable (an ISO code such as "KR"), else "US"; the
	/// language is Application.systemLanguage.
	/// </summary>
	internal static AN_Locale FromSettings()
	{
		string country = Environment.GetEnvironmentVariable("UNITY_COUNTRY");
		if (string.IsNullOrEmpty(country)) country = "US";
		string language = Application.systemLanguage.ToString();
		var locale = new AN_Locale { CountryCode = country, DisplayCountry = country, LanguageCode = "en", DisplayLanguage = language };
		try { locale.DisplayCountry = new RegionInfo(country).EnglishName; }
		catch (ArgumentException) { }
		foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
		{
			if (c.EnglishName == language) { locale.LanguageCode = c.TwoLetterISOLanguageName; break; }
		}
		return locale;
	}
}

public class AndroidNativeUtility : SA.Common.Pattern.Singleton<AndroidNativeUtility>
{
	public static event Action<AN_Locale> LocaleInfoLoaded;

	/// <summary>Answers at once: LocaleInfoLoaded is raised before this returns.</summary>
	public void LoadLocaleInfo()
	{
		AN_Locale locale = AN_Locale.FromSettings();
		if (LocaleInfoLoaded != null) LocaleInfoLoaded(locale);
	}
}

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
	public void CancelAllLocalNotifications() { }
}

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
	/// <summary>The events sent, as "category/action/label".</summary>
	public readonly List<string> events = new List<string>();

	public void StartTracking() { }
	public void SetTrackerID(string id) { }
	public void SendEvent(string category, string action, string label)
	{
		events.Add(category + "/" + action + "/" + label);
		Debug.Log("[analytics] " + events[events.Count - 1]);
	}
}
