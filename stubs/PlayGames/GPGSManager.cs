// Stand-in for the Google Play Games sign-in wrapper (GPGSManager, global namespace). Sign-in is a service
// that is not rebuilt: the login is complete at once without an account, and achievements are only recorded
// and logged. Only the members the game calls.
using System;
using System.Collections.Generic;

public class GPGSManager
{
	static GPGSManager _instance;

	public static GPGSManager instance
	{
		get
		{
			if (_instance == null) _instance = new GPGSManager();
			return _instance;
		}
	}

	/// <summary>Raised with the outcome of a login; no login is ever started here, so it stays quiet.</summary>
	public static event Action<bool> ActionLogin;

	/// <summary>True from the start: sign-in is over, without an account.</summary>
	public bool bLoginComplete = true;

	/// <summary>Achievement ids unlocked so far, for tests to read.</summary>
	public readonly List<string> unlockedAchievements = new List<string>();

	public void UnlockAchievement(string id)
	{
		if (unlockedAchievements.Contains(id)) return;
		unlockedAchievements.Add(id);
		UnityEngine.Debug.Log("[achievement] " + id);
	}
}
