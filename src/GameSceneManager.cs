using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Switches scenes by type and keeps the way back. The scene load itself happens at the end of the
/// frame (SceneManager.LoadScene), so the caller's code after LoadScene still runs in the old scene.
/// </summary>
public static class GameSceneManager
{
	/// <summary>
	/// The order matters: NONE &lt; LOADING &lt; TITLE &lt; the scenes reached from the title.
	/// </summary>
	public enum TYPE
	{
		NONE,
		LOADING,
		TITLE,
		STAGE_MAP,
		PLAY_GAME,
		CUT_SCENE,
	}

	private static ScenePack			currentScene	= new ScenePack(TYPE.NONE);

	/// <summary>
	/// Scenes to go back to, oldest first. Each type appears at most once; LOADING and TITLE empty it.
	/// </summary>
	private static List<ScenePack>		history			= new List<ScenePack>();

	/// <summary>
	/// Scene names by type. A string param1 given to LoadScene overrides the name (e.g. "SceneBonusGame").
	/// </summary>
	private static string GetSceneName(TYPE type)
	{
		switch (type)
		{
			case TYPE.LOADING:		return "Loading";
			case TYPE.TITLE:		return "Title";
			case TYPE.STAGE_MAP:	return "StageMap";
			case TYPE.PLAY_GAME:	return "Play";
			case TYPE.CUT_SCENE:	return "CutScene";
		}

		return null;
	}

	private static string GetSceneName(ScenePack pack)
	{
		string sceneName = pack.param1 as string;
		if (string.IsNullOrEmpty(sceneName))
		{
			sceneName = GetSceneName(pack.sceneType);
		}

		return sceneName;
	}

	/// <summary>
	/// Loads the scene of type at the end of the frame. Loading the current type again without
	/// params reloads the same scene (a retry in "SceneBonusGame" stays there). The scene left is
	/// remembered for GoPreviewScene, except LOADING; going to LOADING or TITLE forgets the way back.
	/// </summary>
	public static void LoadScene(TYPE type, object param1 = null, object param2 = null)
	{
		if (type == TYPE.NONE)
		{
			return;
		}

		ScenePack nextScene;
		if (type == currentScene.sceneType && param1 == null && param2 == null)
		{
			nextScene = currentScene;
		}
		else
		{
			nextScene = new ScenePack(type, param1, param2);
		}

		if (type <= TYPE.TITLE)
		{
			history.Clear();
		}
		else
		{
			// Going to a scene that is already on the way back drops it and what came after it.
			for (int i = 0; i < history.Count; ++i)
			{
				if (history[i].sceneType == type)
				{
					history.RemoveRange(i, history.Count - i);
					break;
				}
			}

			if (currentScene.sceneType > TYPE.LOADING && currentScene.sceneType != type)
			{
				history.Add(currentScene);
			}
		}

		OpenScene(nextScene);
	}

	public static TYPE GetCurrentScene()
	{
		return currentScene.sceneType;
	}

	/// <summary>
	/// Goes back to the scene this one was entered from. False, and nothing loads, when there is none.
	/// </summary>
	public static bool GoPreviewScene()
	{
		if (history.Count == 0)
		{
			return false;
		}

		ScenePack previewScene = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);

		OpenScene(previewScene);
		return true;
	}

	/// <summary>
	/// Called by a scene once it has finished setting itself up.
	/// </summary>
	public static void SceneReady()
	{
		SceneReady(null);
	}

	/// <summary>
	/// As SceneReady(), and hides the loading overlay the scene showed while it set up.
	/// </summary>
	public static void SceneReady(Loading loading)
	{
		if (loading != null)
		{
			loading.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A new scene starts unpaused: a scene left from the pause popup (retry, exit) would otherwise
	/// keep Time.timeScale at 0.
	/// </summary>
	private static void OpenScene(ScenePack pack)
	{
		currentScene = pack;

		if (GameManager.instanceEnabled)
		{
			GameManager.instance.UnsetPause();
		}
		else
		{
			Time.timeScale = 1.0f;
		}

		SceneManager.LoadScene(GetSceneName(pack));
	}
}
