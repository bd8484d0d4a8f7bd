// Stand-in for Stan's Assets Android Native, Google Play saved games (global namespace). Cloud save is a
// service that is not rebuilt: no account is signed in, so there are no saved games, and each request is
// answered at once with a failure ("not signed in") through the same events the real plugin raises.
// Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayResult
{
	public GooglePlayResult(bool succeeded, string message) { IsSucceeded = succeeded; Message = message; }
	public bool IsSucceeded { get; private set; }
	public string Message { get; private set; }
}

public class GP_SnapshotMeta
{
	public string Title = "";
	public string Description = "";
	public string CoverImageUrl = "";
	public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
	public byte[] bytes = new byte[0];
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
}

/// <summary>The result of saving or loading one snapshot (the plugin's own spelling).</summary>
public class GP_SpanshotLoadResult : GooglePlayResult
{
	public GP_SpanshotLoadResult(bool succeeded, string message, GP_Snapshot snapshot) : base(succeeded, message) { Snapshot = snapshot; }
	public GP_Snapshot Snapshot { get; private set; }
}

public class GP_SnapshotConflict
{
	public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflicting) { Snapshot = snapshot; ConflictingSnapshot = conflicting; }
	public GP_Snapshot Snapshot { get; private set; }
	public GP_Snapshot ConflictingSnapshot { get; private set; }
	/// <summary>The snapshot chosen by the last Resolve.</summary>
	public GP_Snapshot Resolved { get; private set; }
	public void Resolve(GP_Snapshot snapshot) { Resolved = snapshot; }
}

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
	const string NotSignedIn = "Not signed in to Google Play";

	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

	readonly List<GP_Snapshot> availableGameSaves = new List<GP_Snapshot>();

	/// <summary>Always empty: no account, no cloud saves.</summary>
	public List<GP_Snapshot> AvailableGameSaves { get { return availableGameSaves; } }

	/// <summary>Raises ActionGameSaveResult at once with a failure; nothing is stored.</summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
	{
		if (ActionGameSaveResult != null) ActionGameSaveResult(new GP_SpanshotLoadResult(false, NotSignedIn, null));
	}

	/// <summary>Raises ActionGameSaveLoaded at once with a failure.</summary>
	public void LoadSpanshotByName(string name)
	{
		if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(new GP_SpanshotLoadResult(false, NotSignedIn, null));
	}
}
