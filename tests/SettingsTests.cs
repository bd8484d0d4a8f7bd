/*
 * Starts to the title and checks the settings: the option toggles on the bottom bar, the language
 * panel, sign-out by nickname, and the review prompt. StartTitle runs two frames past the title so
 * the bar's buttons are set up before GameRun.Press finds them by name. Saved values are checked
 * in the live GameOptions and again through a second GameRun on the same dataPath. The language is
 * saved in "../language_data", which the sign-out test shows survives the wipe of the other saves.
 */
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
		// Reads isOn from the first object with that name; a missing object throws.
		return GameObject.Find(toggle).GetComponent<OnOffButtonObject>().isOn;
	}

	[Fact]
	public void TogglesChangeTheOptionsTakeEffectAndAreReadBackOnTheNextStart()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			// A fresh start plays music and steers by joystick, with the tilt toggle off.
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
			// Turning music off stops the playing track at once.
			Assert.False(AudioManager.instance.GetAudioSourceBG().isPlaying);
			Assert.True(IsOn("BtnTilt"));
			GameRun.AssertNoErrors();

			using (var next = new GameRun(run.dataPath))
			{
				StartTitle(next);
				Assert.False(Options.isBgmOn);
				Assert.False(Options.isFxSoundOn);
				Assert.False(Options.isPushOn);
				Assert.Equal(GameOptions.TILT_MODE.DEGREE_45, Options.tiltMode);
				// IsOn is applied in the same order as the names, so only tilt is on.
				Assert.Equal(new[] { false, false, false, true }, new[] { "BtnBgm", "BtnFx", "BtnPush", "BtnTilt" }.Select(IsOn));
				// The title track is chosen even with music off; it simply does not play.
				Assert.Equal("SOUND_BG_TITLE", AudioManager.instance.curBGMKey);
				// With music off, the title track is set but the background audio source is not
				// playing.
				Assert.False(AudioManager.instance.GetAudioSourceBG().isPlaying, "the title's music is set but stays paused");

				Assert.True(GameRun.Press("BtnBgm"));
				Assert.True(AudioManager.instance.GetAudioSourceBG().isPlaying, "music on resumes it");
			}
		}
	}

	[Fact]
	public void TheTiltToggleMakesTheNextStageSteerByTilt()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			GameRun.Press("BtnTilt");

			GameRun.EnterStage();
			Assert.False(PlayManager.instance.joyStick.activeSelf);
		}
	}

	static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	/// <summary>Opens the language list from the scene's language button and returns its rows' texts.</summary>
	static string[] OpenLanguages()
	{
		Assert.True(GameRun.Press("BtnLanguage"));
		// Only active rows are taken, sorted by object name so the result does not depend on
		// FindObjectsOfType's order.
		return Object.FindObjectsOfType<LanguageButtonObject>().Where(b => b.gameObject.activeInHierarchy)
			.OrderBy(b => b.name).Select(b => b.name + " " + b.languageText.text).ToArray();
	}

	[Fact]
	public void ALanguageChosenInThePanelIsSavedAndTheTitleReloadsInIt()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.Equal("English", Label("LanguageName"));
			Assert.Equal(new[] { "Language_EN English", "Language_JP 日本語", "Language_KR 한국어", "Language_S_CN 简体中文", "Language_T_CN 繁體中文" }, OpenLanguages());
			Assert.True(GameObject.Find("Language_EN").GetComponent<LanguageButtonObject>().checkObject.activeSelf);

			GameObject oldCanvas = GameObject.Find("Canvas");
			// Choosing KR moves the check mark off EN at once, but the reload waits for the close.
			Assert.True(GameRun.Press("Language_KR"));
			Assert.False(GameObject.Find("Language_EN").GetComponent<LanguageButtonObject>().checkObject.activeSelf);
			Assert.True(GameRun.Press("BtnLanguageClose"));
			Engine.RunFrames(2);

			// Unity's equality shows the old canvas was destroyed by the reload.
			Assert.True(oldCanvas == null, "the title was loaded again");
			Assert.Equal("Title", GameRun.Scene);
			Assert.Equal("한국어", Label("LanguageName"));
			Assert.Same(TitleSceneManager.instance.sprTileKR, TitleSceneManager.instance.title.GetComponent<Image>().sprite);
			// KR is saved as 1 under curLanguage.
			Assert.Equal(1, Util.ES2Load<int>("../language_data", "curLanguage"));
			GameRun.AssertNoErrors();

			using (var next = new GameRun(run.dataPath))
			{
				StartTitle(next);
				Assert.Equal(TextLocalization.LANGUAGE_CODE.KR, TextLocalization.GetCurLanguage());
				// After the restart, both active BtnNameText labels read in Korean.
				Assert.Equal(new[] { "확인", "취소" }, Object.FindObjectsOfType<Text>().Where(t => t.name == "BtnNameText" && t.gameObject.activeInHierarchy).Select(t => t.text).ToArray());
			}
		}
	}

	[Fact]
	public void ClosingWithTheCurrentLanguageKeepsItAndTheMapReloadsOnAChange()
	{
		using (var run = new GameRun())
		{
			// Both values are written before the start, so the game opens in Japanese and
			// BtnStoryMode leads to StageMap within 20 frames.
			Util.ES2Save("../language_data", "curLanguage", (int)TextLocalization.LANGUAGE_CODE.JP);
			Util.ES2Save("config_data", "openning", true);
			StartTitle(run);
			Assert.True(GameRun.Press("BtnStoryMode"));
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "StageMap" && StageMapManager.selectedStageButton != null, 20));

			GameObject oldCanvas = GameObject.Find("Canvas");
			// The panel count is kept so the test can check that closing without a change restores
			// the same count.
			int panels = PopupUtil.panelCount;
			OpenLanguages();
			Assert.True(GameRun.Press("BtnLanguageClose"));
			Engine.RunFrames(2);
			Assert.True(oldCanvas != null, "no reload without a change");
			Assert.Equal(TextLocalization.LANGUAGE_CODE.JP, TextLocalization.GetCurLanguage());
			Assert.Null(Object.FindObjectOfType<LanguageSettingPanel>());
			// The closed panel is deactivated, not destroyed: FindObjectOfType skips it, but
			// AllSceneObjects still holds it.
			Assert.Contains(Engine.AllSceneObjects, g => g.GetComponent<LanguageSettingPanel>() != null);
			Assert.Equal(panels, PopupUtil.panelCount);

			OpenLanguages();
			// Reopening reuses the same object, so there is still exactly one.
			Assert.Single(Engine.AllSceneObjects, g => g.GetComponent<LanguageSettingPanel>() != null);
			Assert.True(GameRun.Press("Language_EN"));
			Assert.True(GameRun.Press("BtnLanguageClose"));
			Assert.True(Engine.RunUntil(() => oldCanvas == null && GameRun.Scene == "StageMap", 20), "the map was loaded again");
			Engine.RunFrames(2);
			Assert.Equal("English", Label("LanguageName"));
			GameRun.AssertNoErrors();
		}
	}

	/// <summary>Opens the sign-out panel from the title and types the nickname given.</summary>
	static SignOutPanel TypeNickname(string nickname)
	{
		Assert.True(GameRun.Press("BtnSignOut"));
		SignOutPanel panel = Object.FindObjectOfType<SignOutPanel>();
		// The text is set directly on the InputField, and the icons must update from it.
		panel.GetComponentInChildren<InputField>().text = nickname;
		return panel;
	}

	[Fact]
	public void SignOutWithTheNicknameInAnyCaseWipesTheSavesAndStartsANewGuest()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			DataManager.instance.userData.fish.SetAmount(500);
			DataManager.instance.userData.fish.Save();

			// Mixed case still matches the account id "guest".
			SignOutPanel panel = TypeNickname("GuEsT");
			Assert.True(panel.icon_ok.activeSelf);
			Assert.False(panel.icon_no.activeSelf);
			Assert.True(GameRun.Press("BtnSignOutRun"));
			Engine.Frame();
			// The Loading scene comes up right away, after the saves are wiped and the language is
			// kept.
			Assert.Equal("Loading", GameRun.Scene);
			Assert.False(Util.ES2Exists("config_data", "options"), "the saves are wiped");
			Assert.True(Util.ES2Exists("../language_data", "curLanguage"), "the language stays");

			Assert.True(Engine.RunUntil(() => GameRun.Scene == "Title", 1200));
			Assert.Equal("guest", DataManager.instance.userData.account_id);
			// The new guest starts with 100 fish, not the 500 saved before.
			Assert.Equal(100, DataManager.instance.userData.fish.GetAmount());
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void AWrongNicknameFlashesTheWarningAndChangesNothing()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			DataManager.instance.userData.fish.SetAmount(500);
			DataManager.instance.userData.fish.Save();

			SignOutPanel panel = TypeNickname("guests");
			Assert.True(panel.icon_no.activeSelf);
			Assert.False(panel.icon_ok.activeSelf);
			// The warning's alpha goes from 0 to 1 on the press, then fades to near 0 within 120
			// frames.
			Assert.Equal(0f, panel.impossibleMsg.color.a);
			Assert.True(GameRun.Press("BtnSignOutRun"));
			Assert.Equal(1f, panel.impossibleMsg.color.a);
			Engine.RunFrames(120);
			Assert.True(panel.impossibleMsg.color.a <= 0.01f, "the warning fades out");

			Assert.Equal("Title", GameRun.Scene);
			Assert.Equal(500, DataManager.instance.userData.fish.GetAmount());
			Assert.Equal("guest", DataManager.instance.userData.account_id);

			panel.GetComponentInChildren<InputField>().text = "";
			Assert.False(panel.icon_ok.activeSelf || panel.icon_no.activeSelf, "an empty field shows neither icon");
			Assert.True(GameRun.Press("BtnSignOutClose"));
			Engine.Frame();
			Assert.Null(Object.FindObjectOfType<SignOutPanel>());
			Assert.True(Util.ES2Exists("config_data", "options"));
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheReviewPromptsOKOpensTheStorePageAndRecordsIt()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.True(GameRun.Press("BtnReview"));
			Assert.Equal("Do you enjoy the game? Please leave a review.", Label("RecommendText"));
			Assert.True(GameRun.Press("BtnRecommendOK"));
			Engine.Frame();

			Assert.Equal("market://details?id=com.synorio.airpenguin", Application.openedUrls.Last());
			// OK stores 1 under this PlayerPrefs key; a missing key reads as the default 0.
			Assert.Equal(1, PlayerPrefs.GetInt(GUIRecommendCtrl._savedParamName, 0));
			Assert.Null(Object.FindObjectOfType<GUIRecommendCtrl>());

			// The update-needed popup's OK opens the same page.
			int urls = Application.openedUrls.Count;
			GameManager.instance.NeedUpdatePopup();
			// The last active Button1 belongs to the newest popup, the update popup just opened.
			Assert.True(Engine.AllSceneObjects.Last(g => g.name == "Button1" && g.activeInHierarchy).GetComponent<Button>().Press());
			Assert.Equal(urls + 1, Application.openedUrls.Count);
			Assert.Equal("market://details?id=com.synorio.airpenguin", Application.openedUrls.Last());
		}
	}

	[Fact]
	public void TheReviewPromptsCancelRecordsNothingAndItsTextAlignsLeftInJapanese()
	{
		using (var run = new GameRun())
		{
			Util.ES2Save("../language_data", "curLanguage", (int)TextLocalization.LANGUAGE_CODE.JP);
			StartTitle(run);
			// The URL count is kept so the test can show that Cancel opens nothing.
			int urls = Application.openedUrls.Count;
			Assert.True(GameRun.Press("BtnReview"));
			Engine.Frame();
			// In Japanese the prompt's text is aligned MiddleLeft.
			Assert.Equal(TextAnchor.MiddleLeft, GameObject.Find("RecommendText").GetComponent<Text>().alignment);

			Assert.True(GameRun.Press("BtnRecommendCancel"));
			Engine.Frame();
			Assert.Equal(urls, Application.openedUrls.Count);
			Assert.Equal(0, PlayerPrefs.GetInt(GUIRecommendCtrl._savedParamName, 0));
			Assert.Null(Object.FindObjectOfType<GUIRecommendCtrl>());
		}
	}
}
