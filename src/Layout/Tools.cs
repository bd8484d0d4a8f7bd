// The tool scenes that the game's menus do not lead to, built in code and reached by name (the host's
// "scene NAME"): "PreferenceScene" (a StatControl slider per tuning value), "TestScene" (TestSceneManager)
// and "MobvistaDemoScene" (NativeAdsScene, the name NativeAdsScene.NextScene loads). Each shows the
// FPSDisplay and AccelerationDisplay overlays.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	/// <summary>The tuning values PreferenceValue holds as float; the others are int.</summary>
	static readonly HashSet<VALUE_TYPE> FLOAT_VALUES = new HashSet<VALUE_TYPE>
	{
		VALUE_TYPE.보스_공격_속도, VALUE_TYPE.보스_공격_투사체_속도,
		VALUE_TYPE.플레이어_투사체1_공격력_반영배수, VALUE_TYPE.플레이어_투사체2_공격력_반영배수, VALUE_TYPE.플레이어_투사체3_공격력_반영배수,
		VALUE_TYPE.보스2_공격_딜레이, VALUE_TYPE.보스2_공격후_잔류시간, VALUE_TYPE.얼음_깨짐, VALUE_TYPE.먹물_유지시간,
	};

	static partial void RegisterTools()
	{
		Engine.RegisterScene("PreferenceScene", BuildPreferenceScene);
		Engine.RegisterScene("TestScene", BuildTestScene);
		Engine.RegisterScene("MobvistaDemoScene", BuildNativeAdsScene);
	}

	/// <summary>
	/// A slider per VALUE_TYPE, named after it, each from a bit below its default to five times it, with
	/// the back and default buttons.
	/// </summary>
	static void BuildPreferenceScene()
	{
		GameObject[] basics = MakeSceneBasics();

		GameObject canvas = MakeCanvas("Canvas", 0);
		PreferenceScene scene = canvas.AddComponent<PreferenceScene>();
		MakeButton("BackButton", canvas.transform, scene.OnBtnSelect_Back);
		MakeButton("DefaultButton", canvas.transform, scene.OnBtnSelect_SetDefaultValue);
		foreach (VALUE_TYPE type in Enum.GetValues(typeof(VALUE_TYPE)))
		{
			if (type == VALUE_TYPE.NONE)
			{
				continue;
			}
			StatControl stat = Make(type.ToString(), canvas.transform, typeof(Slider), typeof(StatControl)).GetComponent<StatControl>();
			stat.valueType = type;
			stat.isFloatValue = FLOAT_VALUES.Contains(type);
			float defaultValue = stat.GetDefaultValue();
			stat.minVal = Mathf.Min(0, defaultValue);
			stat.maxVal = Mathf.Max(10, defaultValue * 5);
			foreach (string child in new[] { "LabelText", "MinValText", "MaxValText", "ValueText" })
			{
				MakeText(child, stat.transform);
			}
		}

		Activate(basics);
		Activate(canvas, MakeOverlays());
	}

	/// <summary>TestSceneManager with its game start button.</summary>
	static void BuildTestScene()
	{
		GameObject[] basics = MakeSceneBasics();

		GameObject canvas = MakeCanvas("Canvas", 0);
		TestSceneManager manager = canvas.AddComponent<TestSceneManager>();
		MakeButton("GameStartButton", canvas.transform, () => manager.OnGameStart(0));

		Activate(basics);
		Activate(canvas, MakeOverlays());
	}

	/// <summary>The native ad view: its texts, images and the buttons that preload, load, register and unregister.</summary>
	static void BuildNativeAdsScene()
	{
		GameObject[] basics = MakeSceneBasics();

		GameObject canvas = MakeCanvas("Canvas", 0);
		GameObject view = Make("NativeAdsScene", canvas.transform, typeof(RectTransform), typeof(CanvasRenderer));
		NativeAdsScene scene = view.AddComponent<NativeAdsScene>();
		scene.title = MakeText("Title", view.transform);
		scene.socialContext = MakeText("SocialContext", view.transform);
		scene.status = MakeText("Status", view.transform);
		scene.InstallButtonText = MakeText("InstallButtonText", view.transform);
		scene.panel = Make<Image>("Panel", view.transform);
		scene.coverImage = Make<Image>("CoverImage", scene.panel.transform);
		scene.iconImage = Make<Image>("IconImage", scene.panel.transform);
		scene.preLoadAdsButton = MakeButton("PreLoadAdsButton", view.transform, scene.PreloadNativeAds);
		scene.loadAdsButton = MakeButton("LoadAdsButton", view.transform, scene.LoadAd);
		scene.registerButton = MakeButton("RegisterButton", view.transform, scene.RegisterUIView);
		scene.unRegisterButton = MakeButton("UnRegisterButton", view.transform, scene.UnRegisterUIView);
		scene.backFrontButton = MakeButton("BackFrontButton", view.transform, () => scene.NextScene("MobvistaDemoScene"));

		Activate(basics);
		Activate(canvas, MakeOverlays());
	}

	/// <summary>The frame rate and tilt overlays (OnGUI).</summary>
	static GameObject MakeOverlays()
	{
		return Make("Overlays", null, typeof(FPSDisplay), typeof(AccelerationDisplay));
	}
}
