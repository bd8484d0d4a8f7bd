/*
 * Checks story mode from the title through the intro cut scene to the stage map. Start writes the
 * cleared count, igloo level and intro flag to the save before the game starts, so the title start
 * loads them, and writes stage records once the title is up. OpenMap presses story mode and waits
 * until the hero cursor hangs under the stage cursor, the sign that the map is set up. Stage
 * buttons are found by their "Stage_" names, and state is read from Global.instance, DataManager
 * and the scene's components.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Story mode: the intro cut scene and the stage map.</summary>
public class MapTests
{
	/// <summary>
	/// Starts a saved game (cleared stages, igloo level, intro seen) and stops at the title. The clears up to
	/// the given stage get records: fish = key, ice on odd keys.
	/// </summary>
	static GameRun Start(int cleared, int igloo = 0, int recordsUpTo = 0)
	{
		// The caller disposes the run it gets back, in its own using block.
		var run = new GameRun();
		Util.ES2Save("save_data", "cleared_stage_no", cleared);
		Util.ES2Save("save_data", "iglu_level", igloo);
		// Marking the intro seen sends story mode straight to the map.
		Util.ES2Save("config_data", "openning", true);
		run.StartUntil("Title");
		for (int key = 1; key <= recordsUpTo; key++)
		{
			// Start(3, 0, 3) gives stage 1 one fish and ice, stage 2 two fish and no ice, stage 3
			// three fish and ice.
			DataManager.instance.userData.stageRecord.SetStageRecord(key, new StageRecordData { isClear = true, totalFish = key, isGotIce = key % 2 == 1 });
		}
		return run;
	}

	/// <summary>The title's story-mode button.</summary>
	static void StoryMode()
	{
		Assert.True(GameRun.Press("BtnStoryMode"));
		Engine.Frame();
	}

	static StageMapSceneManager OpenMap()
	{
		StoryMode();
		Assert.Equal("StageMap", GameRun.Scene);
		StageMapSceneManager map = GameObject.Find("SceneManager").GetComponent<StageMapSceneManager>();
		// The map is ready once the cursor is reparented, within 10 frames.
		Assert.True(Engine.RunUntil(() => map.heroCursor.transform.parent == map.fieldMap.stageCursor.transform, 10), "map ready");
		Assert.False(map.loading.gameObject.activeSelf);
		return map;
	}

	static GameObject Stage(int key) { return GameObject.Find("Stage_" + key); }

	/// <summary>Nothing failed but the bonus stage's scene, which is not built yet.</summary>
	static void NoErrors()
	{
		// Any error that does not mention the bonus scene's name fails the test.
		Assert.DoesNotContain(Engine.errors, e => !e.Contains("'SceneBonusGame'"));
	}

	[Fact]
	public void FirstStoryModePlaysTheIntroThenTheMapAndLaterGoesStraightToTheMap()
	{
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			StoryMode();
			// A fresh save has no intro flag, so story mode opens the cut scene.
			Engine.Frame();
			Assert.Equal("CutScene", GameRun.Scene);
			Assert.False(GameRun.Press("Cut1"), "the first second cannot be skipped");
			// After the 65 frames a "Go" object shows that the first cut can now be pressed.
			Engine.RunFrames(65);
			Assert.True(GameObject.Find("Go") != null);
			Assert.True(GameRun.Press("Cut1"));
			Assert.True(GameObject.Find("Cut2") != null && GameObject.Find("Cut1") == null);
			// Escape is held for a single frame and released, so no later frame sees it still
			// down.
			Input.PressKey(KeyCode.Escape);
			Engine.Frame();
			Input.ReleaseKey(KeyCode.Escape);
			Assert.True(GameObject.Find("Cut3") != null);
			Engine.RunFrames(65);
			GameRun.Press("Cut3");
			Engine.RunFrames(5);
			Assert.Equal("StageMap", GameRun.Scene);
			// The intro flag is saved once the map is reached.
			Assert.True(Util.ES2Load<bool>("config_data", "openning"));

			GameRun.Press("BtnBack");
			Engine.Frame();
			// On the second visit OpenMap finds the map after one frame, with no cut scene in
			// between.
			OpenMap();
			NoErrors();
		}
	}

	[Fact]
	public void TheMapOpensOnTheOpenStageWithEachStagesRecord()
	{
		// Three stages cleared, stage 4 open, and records for stages 1 to 3.
		using (var run = Start(3, 0, 3))
		{
			StageMapSceneManager map = OpenMap();

			Assert.Equal(1, Global.instance.currentFieldNo);
			Assert.Equal(4, Global.instance.currentStageKey);
			for (int key = 1; key <= 5; key++)
			{
				StageButtonObject button = Stage(key).GetComponent<StageButtonObject>();
				Assert.Equal(key.ToString(), button.stageNoText.text);
				Assert.Equal(key > 4, button.lockObject.activeSelf);
				Assert.Equal(key == 4, button.openObject.activeSelf);
				Assert.Equal(key < 4, button.clearObject.activeSelf);
				// For key 2 the button shows fish "2" and no ice, since 2 is even; stage 5 is
				// locked and shows no fish.
				Assert.Equal(key < 4 ? key.ToString() : "", button.fishText.text);
				Assert.Equal(key < 4 && key % 2 == 1, button.iceObject.activeSelf);
				Assert.Equal(key <= 4, button.GetComponent<Button>().interactable);
				// Only the open stage carries the last-stage effect.
				Assert.Equal(key == 4, button.transform.Find("LastStageEffect(Clone)") != null);
			}
			Transform cursor = map.heroCursor.transform;
			Assert.True(cursor.Find("hero_cursor_1").gameObject.activeSelf);
			Assert.False(cursor.Find("hero_cursor_2").gameObject.activeSelf);
			Assert.Equal(map.fieldMap.stageCursor.transform, cursor.parent);
			Assert.Equal(Stage(4).GetComponent<StageButtonObject>().cursorPosition.position, cursor.position);
			Assert.Equal("1-4", map.stageTitleText.text);
			Assert.False(map.imgLock.activeSelf);
			NoErrors();
		}
	}

	[Fact]
	public void SelectingAStageJumpsTheCursorThereAndASecondPressShowsItsRecord()
	{
		using (var run = Start(7, 0, 7))
		{
			StageMapSceneManager map = OpenMap();
			// With seven cleared, stage 8 is the one selected, and its header's length is read
			// here.
			Assert.Equal(12.5f, Global.instance.currentStageHeader.mapLength);

			// Pressing a stage that is not selected moves the selection there and starts the
			// cursor's jump.
			Assert.True(Stage(2).GetComponent<Button>().Press());
			Engine.Frame();
			Assert.Equal(2, Global.instance.currentStageKey);
			// The screen stays locked under "stage_jump" while the jump tween runs, and the 50
			// frames let it finish.
			Assert.True(GameManager.instance.IsScreenLocked("stage_jump"));
			Assert.NotNull(iTween.FindObjectOfType<iTween>());
			Engine.RunFrames(50);
			Assert.False(GameManager.instance.IsScreenLocked());
			Assert.Equal(Stage(2).GetComponent<StageButtonObject>().cursorPosition.position, map.heroCursor.transform.position);
			Assert.Equal("1-2", map.stageTitleText.text);
			Assert.Equal(10f, Global.instance.currentStageHeader.mapLength);

			// A press on the stage already selected opens its info panel instead of a second jump.
			Assert.True(Stage(2).GetComponent<Button>().Press());
			StageInfoPanel panel = Object.FindObjectOfType<StageInfoPanel>();
			Assert.Equal("1-2", panel.stageNameText.text);
			// Stage 2's record: two fish, cleared, and no ice because 2 is even.
			Assert.Equal("2", panel.fishText.text);
			Assert.True(panel.clearObject.activeSelf);
			Assert.False(panel.iceObject.activeSelf);
			GameRun.Press("CloseButton");
			Engine.Frame();
			Assert.Null(Object.FindObjectOfType<StageInfoPanel>());
			// With no stage it returns false and leaves the loaded header as it was.
			Assert.False(Global.instance.LoadStageData(null));
			Assert.Equal(10f, Global.instance.currentStageHeader.mapLength);
			NoErrors();
		}
	}

	[Fact]
	public void PlayOnTheInfoPanelStartsTheStageButALockedStageCannotBeStarted()
	{
		using (var run = Start(3))
		{
			OpenMap();
			// A locked stage's button does not press, and the selection stays on 4.
			Assert.False(Stage(5).GetComponent<Button>().Press());
			Assert.Equal(4, Global.instance.currentStageKey);

			// Stage 4 is already selected as the open stage, so one press opens its panel.
			Assert.True(Stage(4).GetComponent<Button>().Press());
			Assert.True(GameRun.Press("PlayButton"));
			Assert.Equal(GameSceneManager.TYPE.PLAY_GAME, GameSceneManager.GetCurrentScene());
			Assert.Equal(4, Global.instance.curStage.stage_key);
			// Stage 4 is the open stage, so this run is marked as a try at the last stage.
			Assert.True(Global.instance.isTryLastStage);
			Assert.Same(Global.instance.currentStageHeader, Global.instance.loadedHeaderData);
			Assert.Same(Global.instance.currentStageBody, Global.instance.loadedBodyData);
			// The scene type changes at the press; the scene itself loads on the next frame.
			Engine.Frame();
			Assert.Equal("Play", GameRun.Scene);
			NoErrors();
		}
	}

	[Fact]
	public void ABonusStageAsksForTheBonusScene()
	{
		using (var run = new GameRun())
		{
			string stages = string.Join(",", Enumerable.Range(1, 25).Select(k => "{\"KEY\":" + k + ",\"STAGE_KIND\":" + (k == 2 ? 1001 : 0) + "}"));
			// A stage table in the data folder with 25 stages, where stage 2 carries kind 1001.
			File.WriteAllText(Path.Combine(run.dataPath, "stage.json"), "{\"stage\":[" + stages + "]}");
			File.WriteAllText(Path.Combine(run.dataPath, "stage_bonus_1.json"), "{\"header\":{\"version\":\"0.1.0\",\"length\":30},\"data\":{}}");
			// One stage cleared makes stage 2 the open stage.
			Util.ES2Save("save_data", "cleared_stage_no", 1);
			Util.ES2Save("config_data", "openning", true);
			run.StartUntil("Title");
			OpenMap();

			Assert.True(Stage(2).GetComponent<Button>().Press());
			Assert.True(GameRun.Press("PlayButton"));
			Engine.Frame();
			Assert.Equal("SceneBonusGame", GameRun.Scene);
			// The length is read from stage_bonus_1.json, the bonus map file written above.
			Assert.Equal(30f, Global.instance.loadedHeaderData.mapLength);
			NoErrors();
		}
	}

	[Fact]
	public void DraggingTheMapPagesToTheNearestField()
	{
		using (var run = Start(0))
		{
			StageMapSceneManager map = OpenMap();
			FieldMapScroll scroll = map.fieldMap.scrollPanel;
			var drag = new PointerEventData(EventSystem.current) { delta = new Vector2(-40, 0) };
			scroll.OnBeginDrag(drag);
			for (int i = 0; i < 10; i++)
			{
				// Ten frames of -40 move the content 400 to the left, closer to the second field
				// at -720 than to the first at 0.
				scroll.OnDrag(drag);
				Engine.Frame();
			}
			scroll.OnEndDrag(drag);
			Image[] dots = map.fieldMap.mapIndicator.GetComponentsInChildren<Image>();
			// At the end of the drag the second dot is lit and the first is dimmed.
			Assert.Equal(new[] { 0.5f, 1f }, dots.Select(d => d.color.a));
			Engine.RunFrames(60);

			// 60 frames let the map settle on the second field's page.
			Assert.Equal(-720f, scroll.content.localPosition.x);
			Assert.Equal(2, Global.instance.lastSelectField);
			NoErrors();
		}
	}

	[Fact]
	public void BackReturnsToTheTitle()
	{
		using (var run = Start(0))
		{
			OpenMap();
			Assert.True(GameRun.Press("BtnBack"));
			// The scene type changes at the press; the scene loads on the next frame.
			Assert.Equal(GameSceneManager.TYPE.TITLE, GameSceneManager.GetCurrentScene());
			Engine.Frame();
			Assert.Equal("Title", GameRun.Scene);
		}
	}

	[Theory]
	[InlineData(0, 1, 1)]
	[InlineData(24, 25, 1)]
	[InlineData(25, 26, 2)]
	[InlineData(50, 50, 2)]
	[InlineData(70, 50, 2)]
	public void TheOpenStageAndItsFieldFollowTheClearedCount(int cleared, int open, int field)
	{
		// Igloo level 1 keeps the igloo cap from locking stage 26.
		using (var run = Start(cleared, 1))
		{
			StageMapSceneManager map = OpenMap();
			// 24 cleared opens 25 in field 1, 25 opens 26 in field 2, and 50 or more leaves stage
			// 50 open.
			Assert.Equal(open, DataManager.instance.userData.stageRecord.openStageKey);
			Assert.Equal(field, Global.instance.currentFieldNo);
			Assert.Equal(field > 1, !map.fieldMap.babyPen1.activeSelf);
			// Each field is a page 720 wide, so field 2 puts the content at -720.
			Assert.Equal(-720f * (field - 1), map.fieldMap.scrollPanel.content.localPosition.x);
			Assert.True(Stage(open).GetComponent<StageButtonObject>().openObject.activeSelf);
			// Past stage 49 there is no next stage, so stage 50 itself is checked, and its lock is
			// off.
			Assert.Equal(open < 50, Stage(open + 1 > 50 ? 50 : open + 1).GetComponent<StageButtonObject>().lockObject.activeSelf);
			// 70 cleared is written back to the save as 50.
			Assert.Equal(System.Math.Min(cleared, 50), Util.ES2Load<int>("save_data", "cleared_stage_no"));
			NoErrors();
		}
	}

	[Fact]
	public void EachFieldHoldsTwentyFiveStagesAndEvenFieldsRunBack()
	{
		using (var run = Start(0))
		{
			StageMapSceneManager map = OpenMap();
			Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { 1, 25, 26, 50 }.Select(k => DataManager.instance.stageDataManager.GetData(k).field_no));
			Assert.Equal("2-1", GameManager.instance.MakeStageName(26));
			Transform field1 = map.fieldMap.fieldList[0].stageButtons, field2 = map.fieldMap.fieldList[1].stageButtons;
			Assert.Equal(field1.GetChild(0), Stage(1).transform.parent);
			Assert.Equal(field1.GetChild(24), Stage(25).transform.parent);
			// Field 2's buttons run back: stage 26 sits under the last child and stage 50 under
			// the first.
			Assert.Equal(field2.GetChild(24), Stage(26).transform.parent);
			Assert.Equal(field2.GetChild(0), Stage(50).transform.parent);
		}
	}

	[Theory]
	[InlineData(0, 24, false)]
	[InlineData(0, 25, true)]
	[InlineData(1, 25, false)]
	public void TheIglooLevelLocksTheStagesPastItsCap(int igloo, int cleared, bool locked)
	{
		using (var run = Start(cleared, igloo))
		{
			StageMapSceneManager map = OpenMap();
			// At igloo level 0 the lock shows once 25 stages are cleared, that is, when stage 26
			// is next.
			Assert.Equal(locked, map.imgLock.activeSelf);

			Assert.True(Stage(cleared + 1).GetComponent<Button>().Press());
			GameRun.Press("PlayButton");
			// A locked next stage leaves play on the map, and an unlocked one starts the Play
			// scene.
			Assert.Equal(locked ? GameSceneManager.TYPE.STAGE_MAP : GameSceneManager.TYPE.PLAY_GAME, GameSceneManager.GetCurrentScene());
			NoErrors();
		}
	}
}
