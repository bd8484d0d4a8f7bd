/*
 * Each test runs the game through a GameRun, whose data folder holds both the local save and the
 * snapshot file that Snapshot points to. The tests compare the snapshot's bytes with the local
 * "save_data" row to check that a clear uploads it. A second GameRun with a fresh folder checks
 * that a start restores progress from a copied snapshot, and a GameRun on the same folder checks
 * that a later local change survives. The conflict theory writes two snapshots an hour apart and
 * checks which one is loaded and kept.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Cloud save (Play Games saved games, kept by the stand-in under the data folder): a stage clear uploads
/// the local save as the snapshot "AirPenguinReturns", and the start restores it; a conflict keeps the newer.
/// </summary>
public class CloudSaveTests
{
	/// <summary>
	/// Both runs in the first test use this path, so a file copied here lands where the other run
	/// reads its snapshot.
	/// </summary>
	static string Snapshot(string dataPath)
	{
		return Path.Combine(dataPath, "saved_games", "AirPenguinReturns");
	}

	/// <summary>Clears stage 1 by joystick from the title, through the stage map.</summary>
	static void ClearStageOne()
	{
		GameRun.PlaySelectedStage();
		Assert.True(Engine.RunUntil(() => PlayManager.instance != null && PlayManager.instance.hero != null && PlayManager.instance.hero.IsLive(), 400));
		Input.SetAxis("Vertical", GameRun.HopJoystick);
		Assert.True(Engine.RunUntil(() => PlayManager.instance.hero.IsClear(), 600));
		// Input is static, so the axis is set back to zero here; otherwise it would stay held for
		// whatever runs next.
		Input.SetAxis("Vertical", 0f);
		Engine.RunFrames(2);
	}

	[Fact]
	public void StageClearWritesTheSnapshotAndANewDataFolderGivenItStartsWithTheProgress()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			// The snapshot is absent at the title, so the check below shows that the clear itself
			// wrote it.
			Assert.False(File.Exists(Snapshot(run.dataPath)));
			ClearStageOne();
			Assert.Equal(Util.ES2LoadRow("save_data"), File.ReadAllBytes(Snapshot(run.dataPath)));

			using (var other = new GameRun())
			{
				// The other run's data folder is new, so the saved_games folder is made before the
				// copy, and both happen before StartUntil so the file is there when the game
				// starts.
				Directory.CreateDirectory(Path.GetDirectoryName(Snapshot(other.dataPath)));
				File.Copy(Snapshot(run.dataPath), Snapshot(other.dataPath));
				other.StartUntil("Title");
				Assert.Equal(1, DataManager.instance.userData.cleared_stage_no.GetValue());
				Assert.True(DataManager.instance.userData.stageRecord.GetStageRecord(1).isClear);
				Assert.Equal("guest", DataManager.instance.userData.account_id);
				Assert.Equal(2, DataManager.instance.userData.stageRecord.openStageKey);
			}
		}
	}

	[Fact]
	public void AChangeSavedAfterAClearIsKeptOnTheNextStart()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			ClearStageOne();
			// The clear wrote the snapshot before these five fish were added. The next run reads
			// the same folder, and it must still show fish + 5.
			int fish = DataManager.instance.userData.fish.GetAmount();
			DataManager.instance.userData.ApplyItem(DataType.Item.FISH, 5);

			using (var next = new GameRun(run.dataPath))
			{
				next.StartUntil("Title");
				Assert.Equal(fish + 5, DataManager.instance.userData.fish.GetAmount());
				Assert.Equal(1, DataManager.instance.userData.cleared_stage_no.GetValue());
			}
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OfTwoConflictingSnapshotsTheNewerIsLoadedAndKept(bool conflictingIsNewer)
	{
		using (var run = new GameRun())
		{
			string snapshot = Snapshot(run.dataPath);
			Directory.CreateDirectory(Path.GetDirectoryName(snapshot));
			// Two save rows are built in turn, one with stage 3 and one with stage 7, and their
			// bytes are captured. The local row is then deleted, so only the snapshot files hold
			// any progress.
			Util.ES2Save("save_data", "cleared_stage_no", 3);
			byte[] older = Util.ES2LoadRow("save_data");
			Util.ES2Save("save_data", "cleared_stage_no", 7);
			byte[] conflicting = Util.ES2LoadRow("save_data");
			Util.ES2Delete("save_data");
			File.WriteAllBytes(snapshot, older);
			File.WriteAllBytes(snapshot + ".conflict", conflicting);
			DateTime now = DateTime.UtcNow;
			// The two files are an hour apart, and the parameter decides which one is newer. For
			// example, true makes the ".conflict" file (stage 7) the newer one.
			File.SetLastWriteTimeUtc(snapshot, conflictingIsNewer ? now.AddHours(-1) : now);
			File.SetLastWriteTimeUtc(snapshot + ".conflict", conflictingIsNewer ? now : now.AddHours(-1));

			run.StartUntil("Title");
			Assert.Equal(conflictingIsNewer ? 7 : 3, DataManager.instance.userData.cleared_stage_no.GetValue());
			// The newer bytes must end up in the main snapshot, and the ".conflict" file must be
			// gone.
			Assert.Equal(conflictingIsNewer ? conflicting : older, File.ReadAllBytes(snapshot));
			Assert.False(File.Exists(snapshot + ".conflict"));
		}
	}
}
