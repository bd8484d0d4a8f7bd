// The scenes and prefabs the game loads, built in code: the engine stand-in has no scene or prefab files.
// A scene's roots are built inactive, their fields linked, then activated in order, so Awake sees its fields
// as in Unity. Scenes are registered by the names GameSceneManager loads, prefabs by their Resources path.
// Art is blank: images and sprites stay empty placeholders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Layout
{
	static bool registered = false;

	public static void Register()
	{
		if (registered)
		{
			return;
		}
		registered = true;

		Engine.RegisterScene("Loading", BuildLoadingScene);
		RegisterTitle();
		RegisterStageMap();
		RegisterPlay();
		RegisterPlayMenus();
		RegisterBonus();
		RegisterShop();
		RegisterSettings();
		RegisterNotice();
		RegisterMapEditor();
		RegisterTools();
	}

	// Each area's scenes and prefabs, in its own file.
	static partial void RegisterTitle();
	static partial void RegisterStageMap();
	static partial void RegisterPlay();
	static partial void RegisterPlayMenus();
	static partial void RegisterBonus();
	static partial void RegisterShop();
	static partial void RegisterSettings();
	static partial void RegisterNotice();
	static partial void RegisterMapEditor();
	static partial void RegisterTools();

	/// <summary>
	/// A new object under parent (a root when parent is null), inactive when it is a root, so its
	/// components wait for Activate.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
		}
		else
		{
			go.transform.SetParent(parent, false);
		}

		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	static T Make<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	static void Activate(params GameObject[] roots)
	{
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
	}

	static GameObject MakeCanvas(string name, int sortingOrder)
	{
		GameObject go = Make(name, null, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
		go.GetComponent<Canvas>().sortingOrder = sortingOrder;
		return go;
	}

	static Text MakeText(string name, Transform parent, string text = "")
	{
		Text label = Make<Text>(name, parent);
		label.text = text;
		return label;
	}

	static Button MakeButton(string name, Transform parent, UnityAction onClick)
	{
		GameObject go = Make(name, parent, typeof(Image), typeof(Button));
		Button button = go.GetComponent<Button>();
		button.targetGraphic = go.GetComponent<Image>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	/// <summary>
	/// The EventSystem and the canvas that Util.GetPopupCanvas finds, which every scene has.
	/// </summary>
	static GameObject[] MakeSceneBasics()
	{
		GameObject eventSystem = Make("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
		GameObject popupCanvas = MakeCanvas(Util.POPUP_CANVAS_NAME, 100);
		return new GameObject[] { eventSystem, popupCanvas };
	}

	/// <summary>
	/// Turns a built object into a prefab: an asset that only Instantiate copies.
	/// </summary>
	static GameObject AsPrefab(GameObject go)
	{
		Engine.MakeAsset(go);
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// The full-screen white fade prefab: an Image that FadeInOut fades.
	/// </summary>
	static GameObject MakeFadePrefab(string name)
	{
		GameObject go = Make(name, null, typeof(Image), typeof(FadeInOut));
		go.GetComponent<Image>().color = Color.white;
		go.GetComponent<FadeInOut>().fadeImage = go.GetComponent<Image>();
		return AsPrefab(go);
	}
}
