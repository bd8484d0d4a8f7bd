/*
 * Plays stage 1 from the title, steering by tilt or joystick, and checks the clear, fail, timer
 * and score outcomes. RunUntilLive waits through the count until the hero is live, and
 * RunUntilEndPanel waits for the result panel, failing the test if it never appears. ButtonNames
 * lists the panel's buttons in hierarchy order, which tells the clear panel from the fail panel.
 * Results are checked in the live UserData, and in the first test again after a second GameRun on
 * the same data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a stage: the count, the hero hopping from floe to floe by tilt or joystick, the clear and
/// what it saves, the fails, and the score.
/// </summary>
public class PlayTests
{
	static Hero Hero { get { return PlayManager.instance.hero; } }

	static void RunUntilLive()
	{
		Assert.True(Engine.RunUntil(() => Hero != null && Hero.IsLive(), 400), "the count ends and the hero starts");
	}

	static GameEndPanel RunUntilEndPanel(int maxFrames)
	{
		// The wait's own result is not asserted; the NotNull check below reports the failure.
		Engine.RunUntil(() => Object.FindObjectOfType<GameEndPanel>() != null, maxFrames);
		GameEndPanel panel = Object.FindObjectOfType<GameEndPanel>();
		Assert.NotNull(panel);
		return panel;
	}

	static string[] ButtonNames(GameEndPanel panel)
	{
		// Buttons come in hierarchy order from GetComponentsInChildren, and the expected arrays
		// depend on that order.
		return panel.GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => b.name).ToArray();
	}

	[Fact]
	public void TiltToTheGoalClearsSavesTheRecordOpensTheNextStageAndBackGoesToTheMap()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			// The tilt mode is saved before the stage is entered, so the stage starts with the
			// joystick hidden.
			GameManager.instance.options.tiltMode = GameOptions.TILT_MODE.DEGREE_30;
			GameManager.instance.options.SaveOptions();
			Input.acceleration = new Vector3(0.2f, -0.5f, -0.8f);
			GameRun.EnterStage();

			Assert.Equal("3", PlayManager.instance.countText.text);
			Assert.False(PlayManager.instance.joyStick.activeSelf);
			RunUntilLive();
			Engine.RunFrames(70);
			// The reading is unchanged from the stage start, so there is no lean and the hero hops
			// in place.
			Assert.True(Hero.IsLive(), "held as at the start, the hero hops in place on the start floe");
			Assert.Equal(0f, Hero.transform.position.y, 2);

			// This lean of 0.1133 on y is the one that carries the hero to the goal within 600
			// frames.
			Input.acceleration = new Vector3(0.2f, -0.5f + 0.1133f, -0.8f);
			GameEndPanel panel = RunUntilEndPanel(600);

			Assert.True(Hero.IsClear());
			Assert.Equal("GameClearPanel(Clone)", panel.name);
			Assert.Equal(new[] { "RetryButton", "BackButton", "TitleButton" }, ButtonNames(panel));
			UserData user = DataManager.instance.userData;
			// Clearing stage 1 opens stage 2 and sets cleared_stage_no to 1.
			Assert.Equal(2, user.stageRecord.openStageKey);
			Assert.Equal(1, user.cleared_stage_no.GetValue());

			panel.transform.Find("BackButton").GetComponent<UnityEngine.UI.Button>().Press();
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "StageMap" && StageMapManager.selectedStageButton != null, 20), "back to the map");
			Assert.True(GameObject.Find("Stage_2").GetComponent<UnityEngine.UI.Button>().interactable, "the next stage is open on the map");
			GameRun.AssertNoErrors();

			// A new start on the same data shows the record was saved and not only held in memory.
			using (var next = new GameRun(run.dataPath))
			{
				next.StartUntil("Title");
				StageRecordData record = DataManager.instance.userData.stageRecord.GetStageRecord(1);
				Assert.True(record.isClear);
				Assert.True(record.score > 0);
				Assert.Equal(2, DataManager.instance.userData.stageRecord.openStageKey);
			}
		}
	}

	[Fact]
	public void DrowningGivesTheFailPanelAndRetryRestartsTheStage()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			GameRun.EnterStage();
			Assert.True(PlayManager.instance.joyStick.activeSelf, "a fresh install steers by joystick");
			RunUntilLive();

			// A weak push of 0.12 drops the hero into the water instead of onto the next floe.
			Input.SetAxis("Vertical", 0.12f);
			GameEndPanel panel = RunUntilEndPanel(300);

			Assert.True(Hero.IsDie());
			Assert.Equal(PlayManager.STATE.GAME_OVER, PlayManager.instance.GetGameStatus());
			Assert.Equal(new[] { "RetryButton", "BackButton" }, ButtonNames(panel));
			Assert.False(DataManager.instance.userData.stageRecord.GetStageRecord(1).isClear);
			// The failed attempt counts as one retry.
			Assert.Equal(1, Global.instance.curStageRecordData.retryCount);

			PlayManager failed = PlayManager.instance;
			Input.SetAxis("Vertical", 0f);
			panel.transform.Find("RetryButton").GetComponent<UnityEngine.UI.Button>().Press();
			Engine.Frame();
			Assert.Equal("Play", GameRun.Scene);
			Assert.NotSame(failed, PlayManager.instance);
			RunUntilLive();
			Assert.Equal(PlayManager.STATE.PLAY, PlayManager.instance.GetGameStatus());
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheTimerRunningOutKillsTheHero()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			GameRun.EnterStage();
			RunUntilLive();

			// 14 seconds' worth of frames at 60 a second leave the hero alive; the timer runs out
			// within 200 more frames.
			Engine.RunFrames(60 * 14);
			Assert.True(Hero.IsLive());
			RunUntilEndPanel(200);

			Assert.True(Hero.IsDie());
			Assert.Equal("0", PlayManager.instance.timeText.text);
			Assert.Equal(PlayManager.STATE.GAME_OVER, PlayManager.instance.GetGameStatus());
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ScoreIsBonusZonesPlusFishPlusWholeSecondsLeftAndAMapHoldsAtMostFiveFish()
	{
		using (var run = new GameRun())
		{
			// A map in the data folder is read before the built-in one: a bonus floe with a fish on it,
			// and six fish in all, of which the loader keeps five.
			File.WriteAllText(Path.Combine(run.dataPath, "stage_1.json"), @"{""header"":{""version"":""0.1.0"",""length"":5},
				""data"":{""foothold"":{""iceberg"":[
					{""x"":0,""y"":0,""scale"":2.3,""isStart"":true},
					{""x"":0,""y"":2.5,""scale"":2.3,""isBonusMark"":true},
					{""x"":0,""y"":5,""scale"":2.3,""isGoal"":true}]},
				""eventflag"":{""fish"":[{""x"":0,""y"":2.5},{""x"":3,""y"":1},{""x"":3,""y"":2},{""x"":3,""y"":3},{""x"":3,""y"":4},{""x"":3,""y"":5}]}}}");
			run.StartUntil("Title");
			GameRun.EnterStage();
			// The fish are the children of eventFlagsParent: 5 are kept out of the 6 in the file.
			Assert.Equal(5, PlayManager.instance.mapManager.eventFlagsParent.childCount);
			RunUntilLive();

			Input.SetAxis("Vertical", GameRun.HopJoystick);
			RunUntilEndPanel(300);

			Assert.True(Hero.IsClear());
			Assert.Equal("1", PlayManager.instance.fishText.text);
			// The time text is one above the whole seconds that are scored, so "7" on screen
			// counts as 6 seconds.
			int wholeSecondsLeft = int.Parse(PlayManager.instance.timeText.text) - 1;
			// With one fish and 6 seconds left, this is 2·bonusCircleScore + fishScore +
			// 6·remainTimeScore.
			int expected = 2 * Define.bonusCircleScore + 1 * Define.fishScore + wholeSecondsLeft * Define.remainTimeScore;
			StageRecordData record = DataManager.instance.userData.stageRecord.GetStageRecord(1);
			Assert.Equal(expected, record.score);
			Assert.Equal(1, record.totalFish);
			Assert.True(record.isGotIce, "no bonus zone was missed");
			// A fresh game's 100 fish plus the one picked up.
			Assert.Equal(101, DataManager.instance.userData.fish.GetAmount());
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData(0f, 2.5f, Hero.STATE.LIVE, PlayManager.STATE.PLAY)]
	[InlineData(0f, 1.25f, Hero.STATE.DIE, PlayManager.STATE.GAME_OVER)]
	[InlineData(0f, 10f, Hero.STATE.CLEAR, PlayManager.STATE.STAGE_CLEAR)]
	public void ALandingOnAFloeKeepsTheHeroInWaterDrownsItOnTheGoalClears(float x, float y, Hero.STATE hero, PlayManager.STATE game)
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			GameRun.EnterStage();
			RunUntilLive();

			Hero.MoveTo(new Vector3(x, y, 0));
			Engine.RunFrames(70);

			Assert.Equal(hero, Hero.GetState());
			Assert.Equal(game, PlayManager.instance.GetGameStatus());
			// Every ice crack must sit at the hero's position; the check passes trivially if there
			// is none.
			Assert.All(Object.FindObjectsOfType<IceCrack>(), crack => Assert.Equal(Hero.transform.position, crack.transform.position));
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheSeaZoomedOutOnOffAndOnAgainIsScaledOnce()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			GameRun.EnterStage();
			SeaController sea = Object.FindObjectOfType<SeaController>();
			sea.SetCameraZoomOutMode(true);
			sea.SetCameraZoomOutMode(false);
			Assert.Equal(Vector3.one, sea.transform.parent.localScale);
			sea.SetCameraZoomOutMode(true);
			// On, off, then on again gives 1.5 and not 2.25, so the zoom does not compound.
			Assert.Equal(new Vector3(1.5f, 1.5f, 1f), sea.transform.parent.localScale);
			GameRun.AssertNoErrors();
		}
	}
}
