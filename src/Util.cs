using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Shared helpers: Easy Save access for the game's save files, the Resources folder listing, the
/// screen fade and the popup canvas.
/// </summary>
public static class Util
{
	/// <summary>
	/// Every save file lives in this folder under Application.persistentDataPath, so a file name
	/// such as "../language_data" lands beside the folder and survives ES2Delete("").
	/// </summary>
	public const string SAVE_FOLDER = "save";

	/// <summary>
	/// Name of the GameObject each scene parents its popups to.
	/// </summary>
	public const string POPUP_CANVAS_NAME = "PopupCanvas";

	#region ES2

	/// <summary>
	/// Easy Save path of a save file, relative to Application.persistentDataPath.
	/// </summary>
	private static string SavePath(string file)
	{
		return SAVE_FOLDER + "/" + file;
	}

	private static string SavePath(string file, string key)
	{
		return SavePath(file) + "?tag=" + key;
	}

	public static void ES2Save<T>(string file, string key, T value)
	{
		ES2.Save<T>(value, SavePath(file, key));
	}

	/// <summary>
	/// A missing file or key gives defaultValue (null for a string when no default is given). A
	/// value that cannot be read as T also gives defaultValue.
	/// </summary>
	public static T ES2Load<T>(string file, string key, T defaultValue = default(T))
	{
		string path = SavePath(file, key);
		if (!ES2.Exists(path))
		{
			return defaultValue;
		}

		try
		{
			return ES2.Load<T>(path);
		}
		catch (Exception e)
		{
			Debug.LogError("Util.ES2Load(" + file + ", " + key + ") : " + e.Message);
			return defaultValue;
		}
	}

	public static bool ES2Exists(string file, string key)
	{
		return ES2.Exists(SavePath(file, key));
	}

	public static void ES2Delete(string file, string key)
	{
		ES2.Delete(SavePath(file, key));
	}

	/// <summary>
	/// Deletes a whole save file. An empty name deletes every file in the save folder; files kept
	/// outside it, such as "../language_data", stay.
	/// </summary>
	public static void ES2Delete(string file)
	{
		if (string.IsNullOrEmpty(file) == false)
		{
			ES2.Delete(SavePath(file));
			return;
		}

		string folder = Path.Combine(Application.persistentDataPath, SAVE_FOLDER);
		if (!Directory.Exists(folder))
		{
			return;
		}

		foreach (string fullPath in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
		{
			string relative = Path.GetRelativePath(folder, fullPath).Replace('\\', '/');
			ES2.Delete(SavePath(relative));
		}
	}

	/// <summary>
	/// Writes a whole save file from bytes, in the same format ES2Load reads ("Row" = Easy Save's raw).
	/// </summary>
	public static void ES2SaveRow(string file, byte[] raw)
	{
		ES2.SaveRaw(raw, SavePath(file));
	}

	/// <summary>
	/// The whole save file as bytes; an empty array when the file does not exist.
	/// </summary>
	public static byte[] ES2LoadRow(string file)
	{
		string path = SavePath(file);
		if (!ES2.Exists(path))
		{
			return new byte[0];
		}

		return ES2.LoadRaw(path);
	}

	#endregion

	#region Resources

	/// <summary>
	/// Names, without extension, of the assets directly inside a Resources folder, e.g.
	/// "stage_12_a" for "MapData/stage". Sorted; an unknown folder gives an empty array.
	/// </summary>
	public static string[] GetResourcesDirectories(string resPath)
	{
		string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		if (string.IsNullOrEmpty(resPath) == false)
		{
			folder = Path.Combine(folder, resPath);
		}

		if (!Directory.Exists(folder))
		{
			return new string[0];
		}

		List<string> names = new List<string>();
		foreach (string fullPath in Directory.GetFiles(folder))
		{
			if (fullPath.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}

			string name = Path.GetFileNameWithoutExtension(fullPath);
			if (!names.Contains(name))
			{
				names.Add(name);
			}
		}

		names.Sort(StringComparer.Ordinal);
		return names.ToArray();
	}

	#endregion

	#region UI

	/// <summary>
	/// Puts a full-screen fade over the scene and fades it in; onDone runs on a later frame, once
	/// the fade is over. Without a prefab an empty object just waits out the fade time.
	/// </summary>
	public static FadeInOut ScreenFadeIn(GameObject fadePrefab, Action onDone)
	{
		GameObject fadeObj = null;
		if (fadePrefab != null)
		{
			fadeObj = (GameObject)GameObject.Instantiate(fadePrefab);
		}
		else
		{
			fadeObj = new GameObject("FadeInOut");
		}

		Transform canvas = GetPopupCanvas();
		if (canvas != null)
		{
			fadeObj.transform.SetParent(canvas);
			fadeObj.transform.localScale = Vector3.one;
			fadeObj.transform.localPosition = Vector3.zero;
		}

		fadeObj.SetActive(true);

		FadeInOut fade = fadeObj.GetComponent<FadeInOut>();
		if (fade == null)
		{
			fade = fadeObj.AddComponent<FadeInOut>();
		}

		fade.FadeIn(onDone);
		return fade;
	}

	/// <summary>
	/// The popup parent of the current scene: the active GameObject named "PopupCanvas", or null
	/// when the scene has none.
	/// </summary>
	public static Transform GetPopupCanvas()
	{
		GameObject canvas = GameObject.Find(POPUP_CANVAS_NAME);
		if (canvas == null)
		{
			return null;
		}

		return canvas.transform;
	}

	/// <summary>
	/// Moves a popup onto the popup canvas (keeping its local position and scale) and in front of
	/// everything else on it. A null popup, or a scene without the canvas, is left alone.
	/// </summary>
	public static void SetTopCanvas(GameObject popup)
	{
		if (popup == null)
		{
			return;
		}

		Transform canvas = GetPopupCanvas();
		if (canvas == null)
		{
			return;
		}

		if (popup.transform.parent != canvas)
		{
			Vector3 localPos = popup.transform.localPosition;
			Vector3 localScale = popup.transform.localScale;
			popup.transform.SetParent(canvas);
			popup.transform.localPosition = localPos;
			popup.transform.localScale = localScale;
		}

		popup.transform.SetAsLastSibling();
	}

	#endregion
}
