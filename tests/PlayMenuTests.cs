using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// In play: the pause popup and its buttons, the tilt tutorial, the panels that resume play, relay play,
/// and the bonus stage.
/// </summary>
public class PlayMenuTests
{
	/// <summary>Starts a game with the stages before the given one cleared and stops at the title.</summary>
	static GameRun StartAt(int stage)
	{
		var run = new GameRun();
		Util.ES2Save("save_data", "cleared_stage_no", stage - 1);
		Util.ES2Save("config_data", "openning", true);
		run.StartUntil("Title");
		return run;
	}

	/// <summary>From the title through the stage map, the open stage's play button.</summary>
	static void EnterFromMap(string scene = "Play")
	{
		Assert.True(GameRun.Press("BtnStoryMode"));
		Assert.True(Engine.RunUntil(() => GameRun.Scene == "StageMap" && StageMapManager.selectedStageButton != null, 20), "the map opens");
		Engine.RunFrames(2);
		Assert.True(GameRun.Press(StageMapManager.selectedStageButton.name));
		Assert.True(GameRun.Press("PlayButton"));
		Assert.True(Engine.RunUntil(() => GameRun.Scene == scene, 10));
		Engine.Frame();
	}

	static void RunUntilPlaying()
	{
		Assert.True(Engine.RunUntil(() => GameManager.instance.isPlaying && Time.timeScale == 1f, 400), "the count ends and play runs");
	}

	static void NoErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	static PausePopup Pause()
	{
		Assert.True(GameRun.Press("BtnPause"));
		PausePopup popup = Object.FindObjectOfType<PausePopup>();
		Assert.NotNull(popup);
		return popup;
	}

	[Fact]
	public void PausePausesThePlayAndContinueResumesItAfterTheCount()
	{
		using (var run = StartAt(1))
		{
			EnterFromMap();
			RunUntilPlaying();
			float y = PlayManager.instance.hero.transform.position.y;

			PausePopup popup = Pause();
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(1, PopupUtil.panelCount);
			Assert.True(popup.panel.activeSelf);
			Engine.RunFrames(120);
			Assert.Equal(y, PlayManager.instance.hero.transform.position.y);

			Assert.True(GameRun.Press("BtnContinue"));
			Assert.True(Engine.RunUntil(() => popup == null, 30), "the close animation ends and the popup goes");
			Assert.Equal(0, PopupUtil.panelCount);
			Assert.Equal("3", PlayManager.instance.countText.text);
			Assert.Equal(0f, Time.timeScale);
			RunUntilPlaying();
			Assert.False(GameManager.instance.isGamePause);
			NoErrors();
		}
	}

	[Fact]
	public void TheTiltToggleInThePauseIsSavedAndHidesTheJoystickOnContinue()
	{
		using (var run = StartAt(1))
		{
			EnterFromMap();
			RunUntilPlaying();
			Assert.True(PlayManager.instance.joyStick.activeSelf);

			Pause();
			Assert.True(GameRun.Press("BtnTilt"));
			Assert.True(GameRun.Press("BtnContinue"));
			Assert.False(PlayManager.instance.joyStick.activeSelf);
			Assert.Equal(GameOptions.TILT_MODE.DEGREE_45, new GameOptions().tiltMode);
			NoErrors();
		}
	}

	[Theory]
	[InlineData("BtnReStart")]
	[InlineData("BtnRetry")]
	public void ReStartAndRetryReloadTheStage(string button)
	{
		using (var run = StartAt(1))
		{
			EnterFromMap();
			RunUntilPlaying();
			PlayManager first = PlayManager.instance;

			Pause();
			Assert.True(GameRun.Press(button));
			Engine.Frame();
			Assert.Equal("Play", GameRun.Scene);
			Assert.NotSame(first, PlayManager.instance);
			Assert.Equal(1f, Time.timeScale);
			RunUntilPlaying();
			NoErrors();
		}
	}

	[Fact]
	public void GoBackReturnsToTheSceneTheStageWasEnteredFrom()
	{
		using (var run = StartAt(1))
		{
			EnterFromMap();
			Pause();
			Assert.True(GameRun.Press("BtnGoBack"));
			Engine.Frame();
			Assert.Equal("StageMap", GameRun.Scene);

			Engine.RunFrames(2);
			Assert.True(GameRun.Press("BtnBack"));
			Engine.Frame();
			Assert.Equal("Title", GameRun.Scene);
			Engine.RunFrames(2);
			Assert.True(GameRun.Press("BtnPlay"));
			Engine.Frame();
			Assert.Equal("Play", GameRun.Scene);
			Engine.Frame();
			Pause();
			Assert.True(GameRun.Press("BtnGoBack"));
			Engine.Frame();
			Assert.Equal("Title", GameRun.Scene);
			NoErrors();
		}
	}
}
