// Stand-in for Stan's Assets Android Native, Google Play saved games (global namespace). The account's saved
// games are files under the data folder (saved_games/<name>, its data as saved; the file's time is its
// modification time); a new data folder has none. Each request is answered at once through the same events
// the real plugin raises. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GooglePlayResult : SA.Common.Models.Result
{
	public GooglePlayResult(bool succeeded, string message) : base(succeeded, message) { }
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
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
	public static event Action<GP_SnapshotConflict> ActionConflict;

	/// <summary>Where the account's saved games are kept: the data folder's saved_games/.</summary>
	public static string Folder { get { return Path.Combine(Application.persistentDataPath, "saved_games"); } }

	/// <summary>The file of a second version of a snapshot saved apart (as by another device), not yet merged.</summary>
	public const string CONFLICT_SUFFIX = ".conflict";

	readonly List<GP_SnapshotMeta> availableGameSaves = new List<GP_SnapshotMeta>();

	/// <summary>The saved games listed by the last LoadAvailableSavedGames.</summary>
	public List<GP_SnapshotMeta> AvailableGameSaves { get { return availableGameSaves; } }

	/// <summary>Lists the saved games and raises ActionAvailableGameSavesLoaded at once.</summary>
	public void LoadAvailableSavedGames()
	{
		availableGameSaves.Clear();
		if (Directory.Exists(Folder))
		{
			foreach (string file in Directory.GetFiles(Folder))
				if (!file.EndsWith(CONFLICT_SUFFIX)) availableGameSaves.Add(Read(file).meta);
		}
		if (ActionAvailableGameSavesLoaded != null) ActionAvailableGameSavesLoaded(new GooglePlayResult(true, "OK"));
	}

	/// <summary>Writes the snapshot's data as its file and raises ActionGameSaveResult at once.</summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
	{
		Directory.CreateDirectory(Folder);
		File.WriteAllBytes(Path.Combine(Folder, name), data ?? new byte[0]);
		if (ActionGameSaveResult != null) ActionGameSaveResult(new GP_SpanshotLoadResult(true, "OK", Read(Path.Combine(Folder, name))));
	}

	/// <summary>
	/// Raises ActionGameSaveLoaded at once with the snapshot, a failure when there is none. A conflicting
	/// version is first offered through ActionConflict; the one resolved becomes the snapshot.
	/// </summary>
	public void LoadSpanshotByName(string name)
	{
		string path = Path.Combine(Folder, name);
		if (File.Exists(path) && File.Exists(path + CONFLICT_SUFFIX))
		{
			GP_SnapshotConflict conflict = new GP_SnapshotConflict(Read(path), Read(path + CONFLICT_SUFFIX));
			if (ActionConflict != null) ActionConflict(conflict);
			if (conflict.Resolved == null) return;
			File.WriteAllBytes(path, conflict.Resolved.bytes);
			File.Delete(path + CONFLICT_SUFFIX);
		}
		GP_SpanshotLoadResult result = File.Exists(path) ? new GP_SpanshotLoadResult(true, "OK", Read(path)) : new GP_SpanshotLoadResult(false, "Snapshot not found", null);
		if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(result);
	}

	static GP_Snapshot Read(string path)
	{
		GP_Snapshot snapshot = new GP_Snapshot { bytes = File.ReadAllBytes(path) };
		snapshot.meta.Title = Path.GetFileName(path);
		snapshot.meta.LastModifiedTimestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeMilliseconds();
		return snapshot;
	}
}
