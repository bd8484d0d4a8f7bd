// Scene "SceneBonusGame" (GameSceneManager.TYPE.PLAY_GAME with that name, Global.EnterPlayGame for a
// BONUS_STAGE), built in code: the play scene, plus the BonusGameManager that scrolls the camera rig up at
// its speed, with the speed slider and its text.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static partial void RegisterBonus()
	{
		Engine.RegisterScene("SceneBonusGame", BuildBonusScene);
	}

	static void BuildBonusScene()
	{
		BuildPlayScene();

		BonusGameManager manager = Make<BonusGameManager>("BonusGameManager", null);
		GameObject canvas = MakeCanvas("BonusCanvas", 0);
		manager.speedControlSlider = Make<Slider>("SpeedControlSlider", canvas.transform);
		manager.speedControlSlider.maxValue = 10f;
		manager.speedControlSlider.onValueChanged.AddListener(manager.OnSpeedControlSliderUpdate);
		manager.speedControlSliderText = MakeText("SpeedControlSliderText", canvas.transform);

		Activate(manager.gameObject, canvas);
	}
}
