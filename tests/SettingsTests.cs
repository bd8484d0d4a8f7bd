using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The settings: the option toggles of the title's bottom bar, the language panel, the sign-out by
/// nickname and the review prompt.
/// </summary>
public class SettingsTests
{
	static GameOptions Options { get { return GameManager.instance.options; } }

	static void StartTitle(GameRun run)
	{
		run.StartUntil("Title");
		Engine.RunFrames(2);
	}

	static bool IsOn(string toggle)
	{
		return GameObject.Find(toggle).GetComponent<OnOffButtonObject>().isOn;
	}

	static void AssertNoErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void TogglesChangeTheOptionsTakeEffectAndAreReadBackOnTheNextStart()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.True(AudioManager.instance.GetAudioSourceBG().isPlaying);
			Assert.Equal(GameOptions.TILT_MODE.JOYSTICK, Options.tiltMode);
			Assert.False(IsOn("BtnTilt"));

			foreach (string toggle in new[] { "BtnBgm", "BtnFx", "BtnPush", "BtnTilt" })
			{
				Assert.True(GameRun.Press(toggle));
			}

			Assert.False(Options.isBgmOn);
			Assert.False(Options.isFxSoundOn);
			Assert.False(Options.isPushOn);
			Assert.Equal(GameOptions.TILT_MODE.DEGREE_45, Options.tiltMode);
			Assert.False(AudioManager.instance.GetAudioSourceBG().isPlaying);
			Assert.True(IsOn("BtnTilt"));
			AssertNoErrors();

			using (var next = new GameRun(run.dataPath))
			{
				StartTitle(next);
				Assert.False(Options.isBgmOn);
				Assert.False(Options.isFxSoundOn);
				Assert.False(Options.isPushOn);
				Assert.Equal(GameOptions.TILT_MODE.DEGREE_45, Options.tiltMode);
				Assert.Equal(new[] { false, false, false, true }, new[] { "BtnBgm", "BtnFx", "BtnPush", "BtnTilt" }.Select(IsOn));
				Assert.Equal("SOUND_BG_TITLE", AudioManager.instance.curBGMKey);
				Assert.False(AudioManager.instance.GetAudioSourceBG().isPlaying, "the title's music is set but stays paused");

				Assert.True(GameRun.Press("BtnBgm"));
				Assert.True(AudioManager.instance.GetAudioSourceBG().isPlaying, "music on resumes it");
			}
		}
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void TheTiltToggleChoosesTiltOrJoystickInTheNextStage(int presses, bool joystick)
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			for (int i = 0; i < presses; i++)
			{
				GameRun.Press("BtnTilt");
			}

			Util.ES2Save("config_data", "openning", true);
			Assert.True(GameRun.Press("BtnStoryMode"));
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "StageMap" && StageMapManager.selectedStageButton != null, 20));
			Engine.RunFrames(2);
			Assert.True(GameRun.Press(StageMapManager.selectedStageButton.name));
			Assert.True(GameRun.Press("PlayButton"));
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "Play", 10));
			Engine.Frame();
			Assert.Equal(joystick, PlayManager.instance.joyStick.activeSelf);
		}
	}
}
