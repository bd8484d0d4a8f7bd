using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host starts it: its own data folder, a clean engine, the Layout's scenes, and
/// frames run until a scene is reached. A second GameRun on the same folder is the next start of the app.
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly string dataPath;
	readonly bool ownsFolder;

	public GameRun(string folder = null)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		ownsFolder = folder == null;
		dataPath = folder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		Engine.Reset();
		ResetStatics();
		Layout.Register();
	}

	static List<KeyValuePair<FieldInfo, object>> initialStatics;

	/// <summary>
	/// A new start of the app begins with the game's static state as a new process has it: the values
	/// every static field of the game's own types had when first read, collections copied anew.
	/// </summary>
	static void ResetStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(DataManager).Assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition)
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral)
					{
						initialStatics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
					}
				}
			}
			return;
		}
		foreach (var pair in initialStatics)
		{
			if (!pair.Key.IsInitOnly)
			{
				pair.Key.SetValue(null, Copy(pair.Value));
			}
			else if (pair.Value is IList && !(pair.Value is Array))
			{
				IList live = (IList)pair.Key.GetValue(null);
				live.Clear();
				foreach (object item in (IList)pair.Value)
				{
					live.Add(item);
				}
			}
		}
	}

	static object Copy(object value)
	{
		if (value is Array)
		{
			return ((Array)value).Clone();
		}
		if (value is IList || value is IDictionary)
		{
			object copy = Activator.CreateInstance(value.GetType());
			if (value is IList)
			{
				foreach (object item in (IList)value) ((IList)copy).Add(item);
			}
			else
			{
				foreach (DictionaryEntry entry in (IDictionary)value) ((IDictionary)copy).Add(entry.Key, entry.Value);
			}
			return copy;
		}
		return value;
	}

	public static string Scene { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>A tap on the active button of the object named; false when it cannot be pressed.</summary>
	public static bool Press(string name)
	{
		Button button = Engine.AllSceneObjects.Where(g => g.name == name && g.activeInHierarchy)
			.Select(g => g.GetComponent<Button>()).First(b => b != null);
		return button.Press();
	}

	/// <summary>Per hop (1.2 s of "Jump" at timeScale 1.087) a joystick y of 0.2265 covers the 2.5 between floes.</summary>
	public const float HopJoystick = 0.2265f;

	public static void AssertNoErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	/// <summary>
	/// From the title through the stage map (story mode, the intro marked seen): the selected stage's button
	/// opens its info popup, whose play button starts the stage.
	/// </summary>
	public static void PlaySelectedStage()
	{
		Util.ES2Save("config_data", "openning", true);
		Assert.True(Press("BtnStoryMode"));
		Assert.True(Engine.RunUntil(() => Scene == "StageMap" && StageMapManager.selectedStageButton != null, 20), "the map opens");
		Engine.RunFrames(2);
		Assert.True(Press(StageMapManager.selectedStageButton.name));
		Assert.True(Press("PlayButton"));
	}

	/// <summary>PlaySelectedStage, then the frames until the scene named is built and started.</summary>
	public static void EnterStage(string scene = "Play")
	{
		PlaySelectedStage();
		Assert.True(Engine.RunUntil(() => Scene == scene, 10));
		Engine.Frame();
	}

	/// <summary>Starts at the loading scene and runs until the scene named is built.</summary>
	public void StartUntil(string scene, int maxFrames = 1200)
	{
		Engine.LoadSceneNow("Loading");
		Assert.True(Engine.RunUntil(() => Scene == scene, maxFrames), "scene " + scene + " not reached; now " + Scene + "\n" + string.Join("\n", Engine.errors));
	}

	public void Dispose()
	{
		Engine.Reset();
		if (ownsFolder)
		{
			Directory.Delete(dataPath, true);
		}
	}
}
