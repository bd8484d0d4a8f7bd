// Scenes "CutScene" (GameSceneManager.TYPE.CUT_SCENE) and "StageMap" (TYPE.STAGE_MAP), built in code, with the
// prefabs the stage map hands out: the stage info popup and the newest-stage effect.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	const int FIELD_WIDTH = 720;	// FieldMap.OnScrolled counts pages of this width.
	const int INTRO_CUTS = 3;
	static GameObject stageInfoPanelPrefab;
	static GameObject lastStageEffectPrefab;

	static partial void RegisterStageMap()
	{
		Engine.RegisterScene("CutScene", BuildCutScene);
		Engine.RegisterScene("StageMap", BuildStageMapScene);
	}

	/// <summary>
	/// The intro (CutSceneManager.CutIndex.INTRO, the only cut the code shows): its cuts in a row, each a
	/// button that goes on to the next, the last one handing over to the stage map.
	/// </summary>
	static void BuildCutScene()
	{
		GameObject[] basics = MakeSceneBasics();

		GameObject canvas = MakeCanvas("Canvas", 0);
		GameObject intro = Make("Intro", canvas.transform);
		intro.SetActive(false);		// CutSceneManager shows the cut it plays.

		CutAnimation[] cuts = new CutAnimation[INTRO_CUTS];
		for (int i = 0; i < INTRO_CUTS; i++)
		{
			Button button = MakeButton("Cut" + (i + 1), intro.transform, null);
			button.enabled = false;		// CutAnimation enables it after a second.
			cuts[i] = button.gameObject.AddComponent<CutAnimation>();
			button.onClick.AddListener(cuts[i].NextCut);
			cuts[i].imgGo = Make("Go", button.transform, typeof(Image));
			cuts[i].imgGo.SetActive(false);
			button.gameObject.SetActive(i == 0);
			if (i > 0)
			{
				cuts[i - 1].nextCut = button.gameObject;
			}
		}

		GameObject managerObject = Make("CutSceneManager", null);
		CutSceneManager manager = managerObject.AddComponent<CutSceneManager>();
		manager.cutAnimations = new GameObject[] { intro };
		manager.canvas = canvas;

		Activate(basics);
		Activate(canvas, managerObject);
	}

	/// <summary>
	/// The map of fields side by side, one Field per field of Data/stage with its 25 stage buttons, the
	/// cursor the hero stands on, and the "SceneManager" that StageMapManager builds the map from.
	/// </summary>
	static void BuildStageMapScene()
	{
		GameObject[] basics = MakeSceneBasics();

		GameObject canvas = MakeCanvas("Canvas", 0);
		FieldMap fieldMap = MakeFieldMap(canvas.transform, DataManager.instance.stageDataManager.GetFieldCount());

		GameObject managerObject = Make("SceneManager", null);
		StageMapSceneManager manager = managerObject.AddComponent<StageMapSceneManager>();
		manager.fieldMap = fieldMap;
		manager.heroCursor = Make<HeroCursor>("HeroCursor", fieldMap.transform);
		for (int i = 1; i <= 6; i++)
		{
			Make("hero_cursor_" + i, manager.heroCursor.transform, typeof(SkeletonParent)).SetActive(false);
		}
		manager.stageTitleText = MakeText("StageTitleText", canvas.transform);
		manager.imgLock = Make("ImgLock", canvas.transform, typeof(Image));
		manager.imgLock.SetActive(false);
		manager.defaultStoryModeStageButton = fieldMap.prefStageButton;
		if (stageInfoPanelPrefab == null)
		{
			lastStageEffectPrefab = AsPrefab(Make("LastStageEffect", null, typeof(Image)));
			stageInfoPanelPrefab = MakeStageInfoPanel();
		}
		manager.prefLastStageEffect = lastStageEffectPrefab;
		manager.prefStageInfoPanel = stageInfoPanelPrefab;
		manager.loading = Make<Loading>("Loading", canvas.transform);
		manager.loading.gameObject.SetActive(false);
		MakeSettingButtons(canvas.transform, false);

		Activate(basics);
		Activate(canvas, managerObject);
	}

	static FieldMap MakeFieldMap(Transform parent, int fieldCount)
	{
		FieldMap fieldMap = Make<FieldMap>("FieldMap", parent);

		fieldMap.scrollPanel = Make<FieldMapScroll>("ScrollPanel", fieldMap.transform);
		fieldMap.scrollPanel.vertical = false;
		fieldMap.scrollPanel.content = (RectTransform)Make("Content", fieldMap.scrollPanel.transform).transform;
		fieldMap.scrollPanel.onValueChanged.AddListener(fieldMap.OnScrolled);
		fieldMap.centerMark = Make("CenterMark", fieldMap.scrollPanel.transform).transform;

		Transform content = fieldMap.scrollPanel.content;
		fieldMap.fieldList = new Field[fieldCount];
		for (int i = 0; i < fieldCount; i++)
		{
			fieldMap.fieldList[i] = MakeField("Field_" + (i + 1), content, i * FIELD_WIDTH);
		}

		// The pens close the way out of fields 1 to 3.
		GameObject[] pens = new GameObject[3];
		for (int i = 0; i < pens.Length; i++)
		{
			pens[i] = Make("BabyPen" + (i + 1), content, typeof(Image));
			pens[i].transform.localPosition = new Vector3((i + 0.5f) * FIELD_WIDTH, 0, 0);
		}
		fieldMap.babyPen1 = pens[0];
		fieldMap.babyPen2 = pens[1];
		fieldMap.babyPen3 = pens[2];
		fieldMap.stageCursor = Make("StageCursor", content);

		fieldMap.mapIndicator = Make<MapIndicator>("MapIndicator", fieldMap.transform);
		fieldMap.mapIndicator.prefIndicator = Make("Indicator", fieldMap.mapIndicator.transform, typeof(Image));

		// The spare button Field hides: the real ones are all in use.
		fieldMap.prefStageButton = MakeStageButton("StageButton", fieldMap.transform);
		fieldMap.prefStageButton.SetActive(false);
		return fieldMap;
	}

	/// <summary>
	/// A field: its center, and 25 slots on a 5 by 5 grid, each holding its stage button as child 0.
	/// </summary>
	static Field MakeField(string name, Transform parent, float x)
	{
		Field field = Make<Field>(name, parent);
		field.transform.localPosition = new Vector3(x, 0, 0);
		field.centerPoint = Make("CenterPoint", field.transform).transform;
		field.stageButtons = Make("StageButtons", field.transform).transform;

		for (int i = 0; i < 25; i++)
		{
			GameObject slot = Make("Slot_" + (i + 1), field.stageButtons);
			slot.transform.localPosition = new Vector3(-240 + (i % 5) * 120, -300 + (i / 5) * 150, 0);
			MakeStageButton("StageButton", slot.transform);
		}
		return field;
	}

	/// <summary>
	/// A stage button: its number, the lock, open and clear marks, the fish won, the ice, and the point the
	/// hero cursor lands on. StageButtonObject wires its own press.
	/// </summary>
	static GameObject MakeStageButton(string name, Transform parent)
	{
		Button button = MakeButton(name, parent, null);
		StageButtonObject stageButton = button.gameObject.AddComponent<StageButtonObject>();
		stageButton.cursorPosition = Make("CursorPosition", button.transform).transform;
		stageButton.cursorPosition.localPosition = new Vector3(0, 40, 0);
		stageButton.stageNoText = MakeText("StageNo", button.transform);
		stageButton.lockObject = Make("Lock", button.transform, typeof(Image));
		stageButton.openObject = Make("Open", button.transform, typeof(Image));
		stageButton.clearObject = Make("Clear", button.transform, typeof(Image));
		stageButton.fishText = MakeText("Fish", button.transform);
		stageButton.iceObject = Make("Ice", button.transform, typeof(Image));
		return button.gameObject;
	}

	/// <summary>
	/// The stage info popup: the stage's name and record, a play button and a close button.
	/// </summary>
	static GameObject MakeStageInfoPanel()
	{
		GameObject go = Make("StageInfoPanel", null, typeof(Image), typeof(StageInfoPanel));
		StageInfoPanel panel = go.GetComponent<StageInfoPanel>();
		panel.stageNameText = MakeText("StageName", go.transform);
		panel.fishText = MakeText("Fish", go.transform);
		panel.scoreText = MakeText("Score", go.transform);
		panel.clearObject = Make("Clear", go.transform, typeof(Image));
		panel.iceObject = Make("Ice", go.transform, typeof(Image));
		panel.playButton = MakeButton("PlayButton", go.transform, panel.OnBtnSelect_Play);
		MakeButton("CloseButton", go.transform, panel.OnCloseAction);
		return AsPrefab(go);
	}
}
