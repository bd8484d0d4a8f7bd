/*
 * Drives three scenes that no menu reaches by loading them directly inside a GameRun, then asserts
 * on their UI text, saved PlayerPrefs and GUI labels. OpenScene loads a scene, runs two frames and
 * checks GameRun.Scene, and Find returns the first active object with a given name, so each lookup
 * depends on the scene currently loaded. The tuning test starts a second GameRun on the first
 * run's dataPath to check that saved values survive a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The tool scenes the menus do not lead to: tuning, test and native ads, and the overlays.</summary>
public class ToolTests
{
	/// <summary>Loads the scene by name, as the host's "scene NAME" does, and runs its first frames.</summary>
	static void OpenScene(string name)
	{
		SceneManager.LoadScene(name);
		Engine.RunFrames(2);
		Assert.Equal(name, GameRun.Scene);
	}

	static GameObject Find(string name)
	{
		// First throws when no active object has that name, so a missing or inactive control fails
		// the test at this call.
		return Engine.AllSceneObjects.First(g => g.name == name && g.activeInHierarchy);
	}

	static string ValueText(VALUE_TYPE type)
	{
		// The enum member's name is used as the object name, and its child "ValueText" label holds
		// the shown value.
		return Find(type.ToString()).transform.Find("ValueText").GetComponent<Text>().text;
	}

	[Fact]
	public void ATuningSliderSavesItsValueKeepsItOnTheNextStartAndTheBackButtonReturns()
	{
		using (var run = new GameRun())
		{
			Util.ES2Save("config_data", "openning", true);
			run.StartUntil("Title");
			Assert.True(GameRun.Press("BtnStoryMode"));
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "StageMap", 5));
			OpenScene("PreferenceScene");
			Assert.Equal("20", ValueText(VALUE_TYPE.틸트_감도));

			// Setting 35.7 stores 35 as an int in both PlayerPrefs and tiltSense and shows "35",
			// so the value is truncated rather than rounded to 36.
			Find(VALUE_TYPE.틸트_감도.ToString()).GetComponent<Slider>().value = 35.7f;
			Assert.Equal(35, PlayerPrefs.GetInt("틸트_감도"));
			Assert.Equal(35, PreferenceManager.value.tiltSense);
			Assert.Equal("35", ValueText(VALUE_TYPE.틸트_감도));
			Find(VALUE_TYPE.먹물_유지시간.ToString()).GetComponent<Slider>().value = 4.25f;
			Assert.Equal(4.25f, PlayerPrefs.GetFloat("먹물_유지시간"));

			Assert.True(GameRun.Press("BackButton"));
			Engine.Frame();
			Assert.Equal("Title", GameRun.Scene);

			// Reusing run.dataPath makes the new run read the stored data, so the 35 has to come
			// back from storage.
			using (var next = new GameRun(run.dataPath))
			{
				next.StartUntil("Title");
				OpenScene("PreferenceScene");
				Assert.Equal("35", ValueText(VALUE_TYPE.틸트_감도));
				Assert.Equal(35, PreferenceManager.value.tiltSense);

				// The default button puts the tilt value back to 20 in both the UI and
				// PlayerPrefs, and the other slider then shows "3.00".
				Assert.True(GameRun.Press("DefaultButton"));
				Assert.Equal("20", ValueText(VALUE_TYPE.틸트_감도));
				Assert.Equal("3.00", ValueText(VALUE_TYPE.먹물_유지시간));
				Assert.Equal(20, PlayerPrefs.GetInt("틸트_감도"));
			}
		}
	}

	[Fact]
	public void TheNativeAdSceneLoadsAndRegistersAnAdFromItsPreload()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			OpenScene("MobvistaDemoScene");
			Assert.Equal("Log:  MVNativeAdsUnity Init", Find("Status").GetComponent<Text>().text);

			Assert.True(GameRun.Press("PreLoadAdsButton"));
			// Loading comes after the preload press; the status text then reports the ad as
			// loaded.
			Assert.True(GameRun.Press("LoadAdsButton"));
			Assert.Equal("Log:  Ad loaded OK", Find("Status").GetComponent<Text>().text);
			Assert.Equal("All BigImage", Find("SocialContext").GetComponent<Text>().text);
			Assert.Equal("Install", Find("InstallButtonText").GetComponent<Text>().text);

			Assert.True(GameRun.Press("RegisterButton"));
			Assert.StartsWith("Log:  onLoggingImpression", Find("Status").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void TheTestScenesStartButtonSaysItIsDeprecatedAndTheOverlaysShowFrameTimeAndTilt()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			OpenScene("TestScene");
			Assert.True(GameRun.Press("GameStartButton"));
			Engine.Frame();
			Assert.StartsWith("Deprecated", Find("MessageText").GetComponent<Text>().text);

			// The overlay prints each accelerometer axis with two decimals, so -0.5 shows as
			// "-0.50".
			Input.acceleration = new Vector3(0.25f, -0.5f, -1f);
			Engine.RunFrames(60);
			Assert.Contains(GUI.labels, l => l.EndsWith(" fps)") && l.StartsWith("16."));
			Assert.Contains("x : 0.25\ny : -0.50\nz : -1.00", GUI.labels);
		}
	}
}
