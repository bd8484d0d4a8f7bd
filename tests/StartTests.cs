/*
 * Checks the start from the loading scene to the title: the guest join and what it grants, a
 * second start over the same data logging back in, a join grant that depends on the language, and
 * the save and file helpers. Passing one run's dataPath to a new GameRun makes the second start
 * read the first one's saves.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start: the loading scene loads the data, joins or logs in, and hands over to the title.</summary>
public class StartTests
{
	[Fact]
	public void FirstStartJoinsAsGuestAndHandsOverToTitle()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");

			Assert.Equal(GameSceneManager.TYPE.TITLE, GameSceneManager.GetCurrentScene());
			Assert.True(LoadingSceneManager.instance == null, "the loading scene is torn down");
			UserData user = DataManager.instance.userData;
			Assert.True(user.isLoaded);
			Assert.Equal("guest", user.account_id);
			// A first start grants 100 fish and PAPA_PENGUIN, and both are also written to
			// save_data.
			Assert.Equal(100, user.fish.GetAmount());
			Assert.True(user.characterInven.IsAlready(DataType.HeroType.PAPA_PENGUIN));
			Assert.Equal(DataType.HeroType.PAPA_PENGUIN, Global.instance.characterType);
			Assert.Equal(100, Util.ES2Load<int>("save_data", "fish", 0));
			Assert.Equal(DataType.HeroType.PAPA_PENGUIN, Util.ES2Load("save_data", "last_use_character", DataType.HeroType.NONE));
		}
	}

	[Fact]
	public void SecondStartLogsInWithTheSavedAccountAndKeepsProgress()
	{
		string folder;
		using (var first = new GameRun())
		{
			first.StartUntil("Title");
			// The 150 added here must reach the saves, since the nested second run reads 100 + 150
			// = 250.
			DataManager.instance.userData.fish.AddAmount(150);
			folder = first.dataPath;

			using (var second = new GameRun(folder))
			{
				second.StartUntil("Title");
				Assert.Equal("guest", DataManager.instance.userData.account_id);
				Assert.Equal(250, DataManager.instance.userData.fish.GetAmount());
			}
		}
	}

	[Fact]
	public void JoinGivesJapaneseSixHundredFish()
	{
		using (var run = new GameRun())
		{
			// The language is saved under ../language_data before the start, so the join grants
			// 600 instead of 100.
			Util.ES2Save("../language_data", "curLanguage", (int)TextLocalization.LANGUAGE_CODE.JP);
			run.StartUntil("Title");
			Assert.Equal(600, DataManager.instance.userData.fish.GetAmount());
		}
	}

	[Fact]
	public void SavesGiveTheDefaultForAMissingKeyAndAWipeKeepsTheLanguage()
	{
		using (var run = new GameRun())
		{
			Assert.Equal(7, Util.ES2Load("save_data", "missing", 7));
			Assert.Null(Util.ES2Load<string>("save_data", "missing"));

			Util.ES2Save("save_data", "fish", 42);
			Util.ES2Save("../language_data", "curLanguage", 1);
			// The wipe removes the fish key but keeps the language saved under ../language_data.
			Util.ES2Delete("");

			Assert.False(Util.ES2Exists("save_data", "fish"));
			Assert.Equal(1, Util.ES2Load("../language_data", "curLanguage", 0));
		}
	}

	[Fact]
	public void KeyedCountsSavedAsATextFileInASubfolderAreReadBack()
	{
		using (var run = new GameRun())
		{
			// Keys a and b pair with counts 3 and 4 under the name counts; reading the file back
			// gives the counts in that order.
			string json = JsonIO.MakeIntArrayToJson(new object[] { "a", "b" }, new object[] { 3, 4 }, "counts");
			Assert.True(FileIO.SaveTextFile("records", "counts", json, ".json"));
			Assert.Equal(new[] { 3, 4 }, JsonIO.MakeJsonToIntArray(FileIO.LoadTextFile("records", "counts"), "counts"));
		}
	}
}
