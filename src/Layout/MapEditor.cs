// Scene "MapEditor", built in code: the map editor, a tool scene the game's menus do not lead to (the host
// reaches it with `scene MapEditor`). MapEditManager with its MapLoader, the parents it places objects under
// (FootHold, Villian, EventFlag; TORVITRO's AllObjectManager beside them finds the first two by name) and the
// map size; the map prefabs are the play scene's. The editor worked in the Unity editor outside play mode, so its
// root stays inactive: the placed objects are there but their scripts do not run (no goal flags, no animations).
// Its buttons stand in for the inspector: they load <data folder>/<fileName>.csv or .json and save the .json,
// which the game reads first for that stage.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static partial void RegisterMapEditor()
	{
		Engine.RegisterScene("MapEditor", BuildMapEditorScene);
	}

	static void BuildMapEditorScene()
	{
		MakePlayPrefabs();
		GameObject[] basics = MakeSceneBasics();

		GameObject root = Make("MapEditManager", null, typeof(MapEditManager));
		MapEditManager editor = root.GetComponent<MapEditManager>();
		editor.fileName = "stage_1";
		editor.mapLoader = Make<MapLoader>("MapLoader", root.transform);
		editor.mapLoader.prefFootholdList = prefFootholds;
		editor.mapLoader.prefVillianList = prefVillians;
		editor.mapLoader.prefEventFlagList = prefGoldFishes;
		editor.footHoldManager = Make<FootHoldManager>("FootHold", root.transform);
		editor.villianManager = Make<VillianManager>("Villian", root.transform);
		editor.eventFlagManager = Make<EventFlagManager>("EventFlag", root.transform);
		editor.footHoldManager.mapManager = editor;
		editor.eventFlagManager.mapManager = editor;
		editor.mapSize = Make<SizeController>("MapSize", root.transform);

		TORVITRO.AllObjectManager all = Make<TORVITRO.AllObjectManager>("AllObjectManager", root.transform);
		all.mapManager = editor;
		all.footHoldManager = editor.footHoldManager;
		all.villianManager = editor.villianManager;
		all.eventFlagManager = editor.eventFlagManager;

		GameObject canvas = MakeCanvas("MapEditCanvas", 0);
		Text info = MakeText("MapInfo", canvas.transform);
		MakeButton("LoadCSVButton", canvas.transform, () => { editor.LoadMapFromCSVFile(EditorPath(editor, ".csv")); ShowMapInfo(editor, info); });
		MakeButton("LoadButton", canvas.transform, () => { editor.LoadMapFromFile(EditorPath(editor, ".json")); ShowMapInfo(editor, info); });
		MakeButton("SaveButton", canvas.transform, () => { editor.SaveMapToFile(EditorPath(editor, ".json")); ShowMapInfo(editor, info); });
		MakeButton("UndoButton", canvas.transform, () => { TORVITRO.AllObjectManager.RemoveLastObject(); ShowMapInfo(editor, info); });
		MakeButton("ClearButton", canvas.transform, () => { editor.ClearMap(); ShowMapInfo(editor, info); });
		ShowMapInfo(editor, info);

		Activate(basics);
		Activate(canvas);
	}

	static string EditorPath(MapEditManager editor, string extension)
	{
		return Application.persistentDataPath + "/" + editor.fileName + extension;
	}

	/// <summary>
	/// What the scene holds: the objects under each parent and the map length.
	/// </summary>
	static void ShowMapInfo(MapEditManager editor, Text info)
	{
		info.text = editor.fileName + ": floes " + editor.footHoldManager.transform.childCount
			+ ", creatures " + editor.villianManager.transform.childCount
			+ ", flags " + editor.eventFlagManager.transform.childCount
			+ ", length " + editor.mapSize.transform.localScale.y;
	}
}
