/*
 * Drives the map editor on files in the run's data folder. OpenEditor copies a test CSV grid in as
 * stage_1.csv, starts the game and loads the MapEditor scene directly; the tests then press the
 * editor's load, save, clear and undo buttons and read the results from the children of its
 * foothold, creature and event flag managers or from the saved JSON. Objects and Saved flatten
 * these into strings, so a whole layout compares in one assertion, and Info reads the editor's
 * summary line. The last test plays the saved map in a second GameRun on the same folder.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The map editor scene: a CSV grid or a JSON map loaded into it, the map saved as JSON with the old file
/// kept in BackupStage, the undo list, and a saved map played as stage 1.
/// </summary>
public class MapEditorTests
{
	/// <summary>Starts the game, opens the editor as the host's `scene MapEditor` does, with the test grid as stage_1.csv.</summary>
	static MapEditManager OpenEditor(GameRun run)
	{
		// The run's folder is new, so the copy never meets an existing file; it is in place before
		// the game starts.
		File.Copy(TestFile("MapEditorGrid.csv"), Path.Combine(run.dataPath, "stage_1.csv"));
		run.StartUntil("Title");
		SceneManager.LoadScene("MapEditor");
		// A scene load takes effect on the next frame, so the scene is checked only after one.
		Engine.Frame();
		Assert.Equal("MapEditor", GameRun.Scene);
		return Engine.AllSceneObjects.Single(g => g.name == "MapEditManager").GetComponent<MapEditManager>();
	}

	static string TestFile(string name, [CallerFilePath] string self = "")
	{
		// CallerFilePath is filled in where this method is called, with the path of this source
		// file, so test files are found beside it whatever the working directory.
		return Path.Combine(Path.GetDirectoryName(self), name);
	}

	/// <summary>Each child of a parent as "name x y scale".</summary>
	static string[] Objects(Component parent)
	{
		// "0.###" prints at most three decimals and drops trailing zeros, so 2.300 reads "2.3";
		// GameRun's invariant culture keeps the decimal point a '.'.
		return Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i))
			.Select(t => string.Format("{0} {1:0.###} {2:0.###} {3:0.###}", t.name, t.localPosition.x, t.localPosition.y, t.localScale.x)).ToArray();
	}

	/// <summary>A saved map's floes and fish as "x y scale isGoal isStart" and "type x y".</summary>
	static string[] Saved(string json)
	{
		LitJson.JsonData data = LitJson.JsonMapper.ToObject(json)["data"];
		LitJson.JsonData floes = data["foothold"]["iceberg"];
		// Only the fish and fish_fly lists are read, so fish_surface entries do not take part in
		// the comparison.
		var fish = new[] { "fish", "fish_fly" }.SelectMany(key => Enumerable.Range(0, data["eventflag"][key].Count).Select(i => data["eventflag"][key][i]));
		return Enumerable.Range(0, floes.Count).Select(i => floes[i]).Select(f => f["x"] + " " + f["y"] + " " + f["scale"] + " " + f["isGoal"] + " " + f["isStart"])
			.Concat(fish.Select(f => f["type"] + " " + f["x"] + " " + f["y"])).ToArray();
	}

	/// <summary>
	/// GameObject.Find returns active objects only, so this throws if the info text is hidden.
	/// </summary>
	static string Info { get { return GameObject.Find("MapInfo").GetComponent<UnityEngine.UI.Text>().text; } }

	[Fact]
	public void ACsvGridBecomesFloesAndFishByColumnRowAndCode()
	{
		using (var run = new GameRun())
		{
			MapEditManager editor = OpenEditor(run);
			Assert.True(GameRun.Press("LoadCSVButton"));
			Engine.Frame();

			// Rows top first at y = (rows-1-row)*2.5-3, columns at x = (col-2)*1.7; b, m and s scale
			// 2.3, 1.725 and 1.022; a cell's codes are split by '/'.
			Assert.Equal(new[] { "IceBerg 0 4.5 2.3", "IceBerg 0 2 2.3", "IceBerg 1.7 2 1.022", "IceBerg 0 -0.5 1.725", "IceBerg 0 -3 2.3" }, Objects(editor.footHoldManager));
			// The gold fish at -3.4 is column 0: (0-2)*1.7 = -3.4.
			Assert.Equal(new[] { "GoldFish -3.4 2 1", "GoldFish_Fly 1.7 2 1" }, Objects(editor.eventFlagManager));
			FootHold[] floes = editor.footHoldManager.GetComponentsInChildren<FootHold>(true);
			// Floes come out in grid order, so the goal is the top row's floe and the start is the
			// bottom row's.
			Assert.Equal(new[] { true, false, false, false, false }, floes.Select(f => f.isGoal));
			Assert.Equal(new[] { false, false, false, false, true }, floes.Select(f => f.isStart));
			Assert.Equal("stage_1: floes 5, creatures 0, flags 2, length 1", Info);

			// A swordfish ("sw") in the center column stands in the 1.7 column, then its x is scaled by
			// 1.7; the layout has no swordfish, so the blowfish takes its slot here.
			editor.mapLoader.prefVillianList = (GameObject[])editor.mapLoader.prefVillianList.Clone();
			editor.mapLoader.prefVillianList[1] = editor.mapLoader.prefVillianList[0];
			File.WriteAllText(Path.Combine(run.dataPath, "stage_1.csv"), ",,sw,,\r\n");
			GameRun.Press("LoadCSVButton");
			// One row puts the creature at (1-1-0)*2.5-3 = -3, and the existing rule turns 1.7
			// into 1.7*1.7 = 2.89.
			Assert.Equal(new[] { "BlowFish 2.89 -3 1" }, Objects(editor.villianManager));
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void AGridWithARowShortOfFiveCellsIsReportedAndOnlyItsWholeRowsArePlaced()
	{
		using (var run = new GameRun())
		{
			MapEditManager editor = OpenEditor(run);
			// The second row has four cells, one short of five.
			File.WriteAllText(Path.Combine(run.dataPath, "stage_1.csv"), ",,st,,\r\n,,bb,");
			GameRun.Press("LoadCSVButton");

			// The one floe sits at -3, the y of a one-row grid, so the short row counts as no row
			// at all.
			Assert.Equal(new[] { "IceBerg 0 -3 2.3" }, Objects(editor.footHoldManager));
			// The error message starts with the file's name.
			Assert.Contains(Engine.errors, e => e.StartsWith("stage_1.csv "));
		}
	}

	[Fact]
	public void AJsonMapLoadsItsObjectsLengthAndScrollSpeed()
	{
		using (var run = new GameRun())
		{
			MapEditManager editor = OpenEditor(run);
			File.WriteAllText(Path.Combine(run.dataPath, "stage_1.json"), @"{""header"":{""version"":""0.1.0"",""length"":7.5,""scrollSpeed"":3},
				""data"":{""foothold"":{""iceberg"":[{""x"":0,""y"":0,""scale"":2.3,""isStart"":true},{""x"":1,""y"":7.5,""scale"":2,""isGoal"":true}]},
				""villian"":{},""eventflag"":{""fish_surface"":[{""x"":1,""y"":3}]}}}");
			// This load reads stage_1.json, not the CSV grid.
			Assert.True(GameRun.Press("LoadButton"));
			Engine.Frame();

			Assert.Equal(new[] { "IceBerg 0 0 2.3", "IceBerg 1 7.5 2" }, Objects(editor.footHoldManager));
			Assert.Equal(new[] { "GoldFish_Surface 1 3 1" }, Objects(editor.eventFlagManager));
			// The header's length becomes the y scale of the map's size marker.
			Assert.Equal(7.5f, editor.mapSize.transform.localScale.y);
			Assert.Equal(3f, editor.scrollSpeed);

			// Before version 0.1.0 the header's scroll speed is not read.
			editor.LoadHeaderData(LitJson.JsonMapper.ToObject(@"{""version"":""0.0.9"",""scrollSpeed"":3}"));
			// The scroll speed comes back to 0, not to the 3 set above, so the older header resets
			// it instead of leaving the last value.
			Assert.Equal(0f, editor.scrollSpeed);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void SavingWritesTheJsonMapThatLoadsBackAndMovesTheOldFileToBackupStage()
	{
		using (var run = new GameRun())
		{
			MapEditManager editor = OpenEditor(run);
			GameRun.Press("LoadCSVButton");
			Assert.True(GameRun.Press("SaveButton"));

			string path = Path.Combine(run.dataPath, "stage_1.json");
			string first = File.ReadAllText(path);
			LitJson.JsonData map = LitJson.JsonMapper.ToObject(first);
			Assert.Equal("0.1.0", (string)map["header"]["version"]);
			// The counts are of the keys under foothold and villian, not of the objects placed.
			Assert.Equal(11, map["data"]["foothold"].Count);
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(i => (int)map["data"]["foothold"]["iceberg"][i]["obj_id"]));
			Assert.Equal(8, map["data"]["villian"].Count);
			Assert.Equal(new[] { "fish", "fish_fly", "fish_surface" }, map["data"]["eventflag"].Keys.ToArray());
			// No stage_1.json existed before this first save, so nothing was backed up.
			Assert.False(Directory.Exists(Path.Combine(run.dataPath, "BackupStage")));

			GameRun.Press("ClearButton");
			Assert.Equal("stage_1: floes 0, creatures 0, flags 0, length 1", Info);
			GameRun.Press("LoadButton");
			// The load reads back the file just saved: the same 5 floes and 2 flags as the CSV
			// grid gave.
			Assert.Equal("stage_1: floes 5, creatures 0, flags 2, length 1", Info);
			Engine.RunFrames(2);

			// Saved again, the loaded map gives the same objects, and the first copy is kept under its time.
			GameRun.Press("SaveButton");
			// Floes and fish are compared as Saved lists them, not as raw text.
			Assert.Equal(Saved(first), Saved(File.ReadAllText(path)));
			string[] backups = Directory.GetFiles(Path.Combine(run.dataPath, "BackupStage"));
			Assert.Single(backups);
			// A name of eight digits, an underscore, nine digits and an underscore, followed by
			// the stage file's name.
			Assert.Matches(new Regex(@"^\d{8}_\d{9}_stage_1\.json$"), Path.GetFileName(backups[0]));
			Assert.Equal(first, File.ReadAllText(backups[0]));
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void AStripMapKeepsItsStripObjectsAndCreaturesTheirKindsThroughLoadAndSave()
	{
		using (var run = new GameRun())
		{
			OpenEditor(run);
			string path = Path.Combine(run.dataPath, "stage_1.json");
			// A stage shipped with the game, copied from the build output over the file the editor
			// loads.
			File.Copy(Path.Combine(System.AppContext.BaseDirectory, "Resources/MapData/stage/stage_9.json"), path);
			string[] before = null;
			for (int i = 0; i < 2; i++)
			{
				GameRun.Press("LoadButton");
				Engine.Frame();
				GameRun.Press("SaveButton");
				LitJson.JsonData strip = LitJson.JsonMapper.ToObject(File.ReadAllText(path))["data"]["foothold"]["slideArea"][0]["SlidingAreaObject"];
				// Two rounds of load and save must give the same strip object types in the same
				// order; entries of type "6" are left out of the comparison.
				string[] types = Enumerable.Range(0, strip.Count).Select(k => strip[k]["type"].ToString()).Where(t => t != "6").ToArray();
				Assert.Equal(before ?? types, types);
				before = types;
			}
			Assert.Equal(new[] { "1", "0", "2", "3", "4", "5" }, before);

			// Stage 7's creatures are saved under their own kinds.
			File.Copy(Path.Combine(System.AppContext.BaseDirectory, "Resources/MapData/stage/stage_7.json"), path, true);
			GameRun.Press("LoadButton");
			GameRun.Press("SaveButton");
			LitJson.JsonData villians = LitJson.JsonMapper.ToObject(File.ReadAllText(path))["data"]["villian"];
			// Only the creature lists that hold entries are named, in the order of their keys.
			Assert.Equal(new[] { "blowfish", "shark", "starfish", "turtle", "octopus" }, villians.Keys.Where(k => villians[k].Count > 0).ToArray());
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ObjectsAddedToLastAreUndoneNewestFirstAndIdsAreRenumberedInOrder()
	{
		using (var run = new GameRun())
		{
			MapEditManager editor = OpenEditor(run);
			GameObject floePrefab = editor.mapLoader.prefFootholdList[0];
			TORVITRO.AllObjectManager all = editor.transform.Find("AllObjectManager").GetComponent<TORVITRO.AllObjectManager>();
			// Created at z 5 but placed at z 0 once in the scene.
			GameObject a = editor.footHoldManager.CreateObject(floePrefab, new Vector3(0, 0, 5));
			editor.footHoldManager.AddObjectToLast(a);
			// Made through the shared manager with the foothold group, and parented under the
			// foothold manager.
			GameObject b = all.CreateObject(floePrefab, OBJGROUP.E_OBJGROUP_FOOTHOLD, new Vector3(1, 2, 0));
			TORVITRO.AllObjectManager.AddObjectToLast(b);
			GameObject fish = editor.eventFlagManager.CreateObject(editor.mapLoader.prefEventFlagList[0], new Vector3(2, 2, 0));
			editor.eventFlagManager.AddObjectToLast(fish);

			Assert.Equal(0f, a.transform.position.z);
			Assert.Same(editor.footHoldManager.transform, b.transform.parent);

			Assert.True(GameRun.Press("UndoButton"));
			// A destroyed Unity object compares equal to null, so this shows the undo destroyed
			// the fish, the newest addition.
			Assert.True(fish == null);
			GameRun.Press("UndoButton");
			Assert.True(b == null);
			// After two undos only floe a is left.
			Assert.Equal("stage_1: floes 1, creatures 0, flags 0, length 1", Info);
			editor.footHoldManager.RemoveLastObject();
			Assert.True(a == null);
			Assert.Empty(TORVITRO.AllObjectManager.lastObject);

			// Objects created without AddObjectToLast have no undo entry, yet ObjIdReAssign
			// numbers them 0 and 1 by child order.
			editor.footHoldManager.CreateObject(floePrefab, Vector3.zero);
			editor.footHoldManager.CreateObject(floePrefab, Vector3.zero);
			editor.footHoldManager.ObjIdReAssign();
			Assert.Equal(new[] { 0, 1 }, editor.footHoldManager.GetComponentsInChildren<FootHold>(true).Select(f => f.objId));

			GameRun.Press("ClearButton");
			// Clear removes objects that were never added to the undo list.
			Assert.Equal(0, editor.footHoldManager.transform.childCount);

			// A manager's own undo takes its own object out of the shared list, not the newest there;
			// the shared ClearMap empties the managers with its list.
			fish = editor.eventFlagManager.CreateObject(editor.mapLoader.prefEventFlagList[0], Vector3.zero);
			editor.eventFlagManager.AddObjectToLast(fish);
			a = editor.footHoldManager.CreateObject(floePrefab, Vector3.zero);
			editor.footHoldManager.AddObjectToLast(a);
			// The fish was added before floe a, yet the flag manager's undo removes the fish.
			editor.eventFlagManager.RemoveLastObject();
			Assert.True(fish == null);
			Assert.Same(a, Assert.Single(TORVITRO.AllObjectManager.lastObject));
			all.ClearMap();
			Assert.True(a == null);
			Assert.Empty(TORVITRO.AllObjectManager.lastObject);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ASavedMapPlaysAsItsStage()
	{
		using (var run = new GameRun())
		{
			// Saving here writes stage_1.json into the folder the next start reads.
			OpenEditor(run);
			GameRun.Press("LoadCSVButton");
			GameRun.Press("SaveButton");

			using (var next = new GameRun(run.dataPath))
			{
				next.StartUntil("Title");
				GameRun.PlaySelectedStage();
				// Up to 500 frames for the Play scene to load and its hero to come alive.
				Assert.True(Engine.RunUntil(() => GameRun.Scene == "Play" && PlayManager.instance.hero != null && PlayManager.instance.hero.IsLive(), 500));

				// The played stage has the grid's 5 floes and 2 fish.
				Assert.Equal(5, PlayManager.instance.mapManager.footHoldsParent.childCount);
				Assert.Equal(2, PlayManager.instance.mapManager.eventFlagsParent.childCount);
				// The hero starts on the start floe, the grid's bottom row at y -3, to two decimal
				// places.
				Assert.Equal(-3f, PlayManager.instance.hero.transform.position.y, 2);
				Input.SetAxis("Vertical", GameRun.HopJoystick);
				Assert.True(Engine.RunUntil(() => PlayManager.instance.hero.IsClear(), 600), "the hero hops to the grid's goal");
				GameRun.AssertNoErrors();
			}
		}
	}
}
