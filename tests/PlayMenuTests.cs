/*
 * Plays stage 1 or the bonus stage and checks the menus and panels that stop time, and the count
 * that starts it again. StartAt writes the cleared stage number before the start so that the
 * start-up load sees it, then stops at the title. EnterStage loads the stage, and RunUntilPlaying
 * waits until play runs with timeScale back at 1. A pause shows as a timeScale of 0. A resume
 * shows as "3" on the count text, followed by timeScale 1. Most tests end with AssertNoErrors, so
 * any logged error fails them.
 */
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
		// Must be written before StartUntil so the start-up load reads it; for example,
		// StartAt(10) saves 9 cleared stages.
		Util.ES2Save("save_data", "cleared_stage_no", stage - 1);
		run.StartUntil("Title");
		return run;
	}

	static void RunUntilPlaying()
	{
		// Waits up to 400 frames for isPlaying together with a timeScale of 1, which marks the end
		// of the count.
		Assert.True(Engine.RunUntil(() => GameManager.instance.isPlaying && Time.timeScale == 1f, 400), "the count ends and play runs");
	}

	static PausePopup Pause()
	{
		Assert.True(GameRun.Press("BtnPause"));
		// The press must have created the popup within the same call, since it is looked up
		// straight afterwards.
		PausePopup popup = Object.FindObjectOfType<PausePopup>();
		Assert.NotNull(popup);
		return popup;
	}

	[Fact]
	public void PausePausesThePlayAndContinueResumesItAfterTheCount()
	{
		using (var run = StartAt(1))
		{
			GameRun.EnterStage();
			RunUntilPlaying();
			float y = PlayManager.instance.hero.transform.position.y;

			PausePopup popup = Pause();
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(1, PopupUtil.panelCount);
			Assert.True(popup.panel.activeSelf);
			// At timeScale 0, 120 frames must not move the hero at all.
			Engine.RunFrames(120);
			Assert.Equal(y, PlayManager.instance.hero.transform.position.y);

			Assert.True(GameRun.Press("BtnContinue"));
			// popup == null uses Unity's equality, which becomes true once the object is
			// destroyed.
			Assert.True(Engine.RunUntil(() => popup == null, 30), "the close animation ends and the popup goes");
			Assert.Equal(0, PopupUtil.panelCount);
			// Closing the popup starts the count at "3" while time is still stopped.
			Assert.Equal("3", PlayManager.instance.countText.text);
			Assert.Equal(0f, Time.timeScale);
			RunUntilPlaying();
			Assert.False(GameManager.instance.isGamePause);

			// Unpaused at once, without the count, the play pauses again on the next request.
			GameManager.instance.pauseAni(true);
			// The second false skips the count, so timeScale goes straight to 1; the next pause
			// request must still stop time.
			GameManager.instance.pauseAni(false, false);
			Assert.Equal(1f, Time.timeScale);
			GameManager.instance.pauseAni(true);
			Assert.Equal(0f, Time.timeScale);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheTiltToggleInThePauseIsSavedAndHidesTheJoystickOnContinue()
	{
		using (var run = StartAt(1))
		{
			GameRun.EnterStage();
			RunUntilPlaying();
			Assert.True(PlayManager.instance.joyStick.activeSelf);

			Pause();
			Assert.True(GameRun.Press("BtnTilt"));
			Assert.True(GameRun.Press("BtnContinue"));
			Assert.False(PlayManager.instance.joyStick.activeSelf);
			// A new GameOptions reads the stored mode, so this checks what was saved and not only
			// the live value.
			Assert.Equal(GameOptions.TILT_MODE.DEGREE_45, new GameOptions().tiltMode);
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData("BtnReStart")]
	[InlineData("BtnRetry")]
	public void ReStartAndRetryReloadTheStage(string button)
	{
		using (var run = StartAt(1))
		{
			GameRun.EnterStage();
			RunUntilPlaying();
			PlayManager first = PlayManager.instance;

			Pause();
			Assert.True(GameRun.Press(button));
			// One frame lets the scene load.
			Engine.Frame();
			Assert.Equal("Play", GameRun.Scene);
			// A different PlayManager instance shows that the scene was reloaded rather than reset
			// in place.
			Assert.NotSame(first, PlayManager.instance);
			// timeScale is back to 1 right after the reload, even though the pause had set it to
			// 0.
			Assert.Equal(1f, Time.timeScale);
			RunUntilPlaying();
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void GoBackReturnsToTheSceneTheStageWasEnteredFrom()
	{
		using (var run = StartAt(1))
		{
			GameRun.EnterStage();
			Pause();
			Assert.True(GameRun.Press("BtnGoBack"));
			Engine.Frame();
			// The stage was entered from the map, so going back returns to StageMap.
			Assert.Equal("StageMap", GameRun.Scene);

			Engine.RunFrames(2);
			Assert.True(GameRun.Press("BtnBack"));
			Engine.Frame();
			Assert.Equal("Title", GameRun.Scene);
			Engine.RunFrames(2);
			Assert.True(GameRun.Press("BtnPlay"));
			Engine.Frame();
			// This time the stage is entered from the title's Play button, so GoBack below leads
			// to Title.
			Assert.Equal("Play", GameRun.Scene);
			Engine.Frame();
			Pause();
			Assert.True(GameRun.Press("BtnGoBack"));
			Engine.Frame();
			Assert.Equal("Title", GameRun.Scene);
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData("BtnPad", GameOptions.TILT_MODE.JOYSTICK)]
	[InlineData("BtnTiltMode", GameOptions.TILT_MODE.DEGREE_45)]
	public void TheTutorialChoiceSetsTheControlRecalibratesSavesAndResumes(string button, GameOptions.TILT_MODE mode)
	{
		using (var run = StartAt(1))
		{
			GameRun.EnterStage();
			RunUntilPlaying();
			// Opening the tutorial through LoadPopup stops time.
			GameObject tutorial = PopupUtil.LoadPopup(Resources.Load<GameObject>("UI/TutorialControl"));
			Assert.Equal(0f, Time.timeScale);
			// A reading that is not level; after the choice it must be stored as the reference in
			// initAccel.
			Input.acceleration = new Vector3(0.1f, -0.6f, -0.7f);

			Assert.True(GameRun.Press(button));
			Assert.Equal(mode, new GameOptions().tiltMode);
			Assert.Equal(Input.acceleration, PlayManager.instance.initAccel);
			Assert.Equal("3", PlayManager.instance.countText.text);
			Engine.Frame();
			// Unity's equality shows the tutorial was destroyed one frame after the choice.
			Assert.True(tutorial == null);
			RunUntilPlaying();
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData("UI/Panel_GoldHeart", false)]
	[InlineData("UI/Panel_TimeItemEffect", true)]
	public void TheGoldHeartAndTimeItemPanelsResumePlayWhenTheirAnimationEnds(string path, bool staysAfter)
	{
		using (var run = StartAt(1))
		{
			GameRun.EnterStage();
			RunUntilPlaying();
			GameObject panel = PopupUtil.LoadPopup(Resources.Load<GameObject>(path));
			Assert.Equal(0f, Time.timeScale);

			Assert.True(Engine.RunUntil(() => PlayManager.instance.countText.text == "3", 30), "the animation ends and the count starts");
			Engine.Frame();
			// The gold heart panel is gone once the count starts, while the time item panel stays.
			Assert.Equal(staysAfter, panel != null);
			RunUntilPlaying();
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ARelayTurnsTheGoalIntoTheNextStartAndPlaysTheNextMapAboveIt()
	{
		using (var run = StartAt(1))
		{
			GameRun.EnterStage();
			RunUntilPlaying();
			Input.SetAxis("Vertical", GameRun.HopJoystick);
			Hero hero = PlayManager.instance.hero;
			// The hero hops upward on HopJoystick until it reaches the goal, within 600 frames.
			Assert.True(Engine.RunUntil(() => hero.IsClear(), 600), "the hero reaches the goal");
			Input.SetAxis("Vertical", 0f);
			MapManager map = PlayManager.instance.mapManager;
			FootHold goal = System.Array.Find(map.footHoldsParent.GetComponentsInChildren<FootHold>(), f => f.isGoal);

			Global.instance.RelayPlayGame();
			Assert.Same(goal, map.GetStartFootHold());
			Assert.False(goal.isGoal);
			// After one relay, goalNumber is 1.
			Assert.Equal(1, PlayManager.instance.goalNumber);
			// The old goal becomes the start at y 0, and new floes follow 2.5 apart, giving 5
			// floes at 0, 2.5, 5, 7.5 and 10.
			Assert.Equal(5, map.footHoldsParent.childCount);
			Assert.Equal(0f, goal.transform.position.y, 2);
			// The hero is moved down with the map, so it stands on the new start at 0.
			Assert.Equal(0f, hero.transform.position.y, 2);
			Assert.Equal(new[] { 0f, 2.5f, 5f, 7.5f, 10f }, System.Array.ConvertAll(map.footHoldsParent.GetComponentsInChildren<FootHold>(), f => f.transform.position.y));
			Assert.Equal("3", PlayManager.instance.countText.text);
			Assert.True(Engine.RunUntil(() => hero.IsLive(), 400), "the hero starts again after the count");
			Engine.RunFrames(60);
			// In the 60 frames after the hero is live again, no end panel opens and the state
			// stays PLAY.
			Assert.Null(Object.FindObjectOfType<GameEndPanel>());
			Assert.Equal(PlayManager.STATE.PLAY, PlayManager.instance.GetGameStatus());
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheBonusStageFromTheMapScrollsTheCameraUpAndStopsAndReversesOnDeath()
	{
		// Saving 9 cleared stages opens the bonus stage.
		using (var run = StartAt(10))
		{
			GameRun.EnterStage("SceneBonusGame");
			BonusGameManager bonus = BonusGameManager.instance;
			Assert.Same(bonus, PlayManager.instance.bonusGameManager);
			Assert.Equal(2.6f, bonus.speed);
			Transform rig = PlayManager.instance.zimmyZip.transform;
			RunUntilPlaying();
			float y = rig.position.y;
			Engine.RunFrames(60);
			// At a speed of 2.6, 60 frames of play raise the camera rig by between 2.5 and 2.7.
			Assert.InRange(rig.position.y - y, 2.5f, 2.7f);

			// Setting the slider value also updates speed, the label with one decimal place, and
			// the BossTurtleSpeed pref.
			bonus.speedControlSlider.value = 4f;
			Assert.Equal(4f, bonus.speed);
			Assert.Equal("4.0", bonus.speedControlSliderText.text);
			Assert.Equal(4f, PlayerPrefs.GetFloat("BossTurtleSpeed"));

			Hero hero = PlayManager.instance.hero;
			hero.Die(Hero.DIE_TYPE.DIVING_WATER);
			// The scroll stops on the same call as the death.
			Assert.True(bonus.IsStop());
			Engine.RunFrames(60);
			// Within 60 frames the rig moves back down to the hero's height.
			Assert.Equal(hero.transform.position.y, rig.position.y, 2);
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<GameEndPanel>() != null, 200), "the fail panel opens");
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheTitlesPlayButtonStartsTheOpenBonusStage()
	{
		using (var run = StartAt(10))
		{
			Engine.RunFrames(2);
			Assert.True(GameRun.Press("BtnPlay"));
			Engine.Frame();
			Assert.Equal("SceneBonusGame", GameRun.Scene);
			// The stage started from the title is the bonus stage itself, not a normal stage.
			Assert.Equal(STAGE_KIND.BONUS_STAGE, Global.instance.curStage.stage_kind);
			RunUntilPlaying();
			GameRun.AssertNoErrors();
		}
	}

	/// <summary>The popup's active button whose label reads text.</summary>
	static Button ButtonLabelled(CommonPopup popup, string text)
	{
		// Only active buttons whose first child Text matches exactly count; null is returned if
		// none does.
		foreach (Button button in popup.GetComponentsInChildren<Button>())
		{
			Text label = button.GetComponentInChildren<Text>();
			if (button.gameObject.activeInHierarchy && label != null && label.text == text)
			{
				return button;
			}
		}
		return null;
	}

	[Theory]
	[InlineData("Cancel")]
	[InlineData("Refill")]
	public void TheFishChargePopupAsksToRefillAndEitherButtonClosesIt(string choice)
	{
		using (var run = StartAt(1))
		{
			// Popups that already exist are recorded, so the new one is found as the one missing
			// from this list.
			CommonPopup[] before = Object.FindObjectsOfType<CommonPopup>();
			Global.instance.FishChargePopup();
			CommonPopup popup = System.Array.Find(Object.FindObjectsOfType<CommonPopup>(), p => System.Array.IndexOf(before, p) < 0);
			Assert.Equal("Not enough fish.\nDo you want to get more fish?", popup.m_contentsText.text);
			Assert.NotNull(ButtonLabelled(popup, "Refill"));

			// Either choice closes the popup within one frame; only Refill also opens the shop.
			Assert.True(ButtonLabelled(popup, choice).Press());
			Engine.Frame();
			Assert.True(popup == null);
			Assert.Equal(choice == "Refill", Object.FindObjectOfType<ShopPanel>() != null);
			GameRun.AssertNoErrors();
		}
	}
}
