// The menus and panels of play, built in code: the pause button and the PausePopup it opens (its panel's
// open and close animations send the popup's animation events; the options toggles as on the title), the
// "Batch" prefab that going back runs through, the tilt tutorial, the gold-heart and time-item panels that
// resume play when their animation ends.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	/// <summary>
	/// Seconds of a popup's open and close animations and of the gold-heart and time-item panels.
	/// </summary>
	const float PopupAniLength = 0.25f;

	static GameObject prefPausePopup;

	static partial void RegisterPlayMenus()
	{
		Resources.RegisterPrefab("Batch", () => AsPrefab(Make("Batch", null, typeof(Batch))));
		Resources.RegisterPrefab("UI/TutorialControl", BuildTutorialControl);
		Resources.RegisterPrefab("UI/Panel_GoldHeart", () => BuildAnimatedPanel("Panel_GoldHeart", new PanelGoldHeart()));
		Resources.RegisterPrefab("UI/Panel_TimeItemEffect", () => BuildAnimatedPanel("Panel_TimeItemEffect", new PanelTimeItemEffect()));
	}

	/// <summary>
	/// The play scene's pause button: it opens the pause popup, which pauses a running game.
	/// </summary>
	static void MakePauseButton(Transform canvas)
	{
		if (prefPausePopup == null)
		{
			prefPausePopup = BuildPausePopup();
		}
		MakeButton("BtnPause", canvas, () => PopupUtil.LoadPopup(prefPausePopup));
	}

	/// <summary>
	/// PausePopup on the root; its panel (hidden until OpenPopup) holds the animator, the animation
	/// events, the buttons and the options toggles.
	/// </summary>
	static GameObject BuildPausePopup()
	{
		PausePopup popup = Make<PausePopup>("PausePopup", null);
		popup.imgBtn = new Image[0];
		popup.sprBtn = new Sprite[0];
		popup.sprBtnKR = new Sprite[0];

		popup.panel = Make("Panel", popup.transform, typeof(Image), typeof(PopupAniEvent));
		Animator animator = popup.panel.AddComponent<Animator>();
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		animator.states = new AnimatorState[]
		{
			new AnimatorState { length = PopupAniLength, events = new[] { "PopupOpenCompleteEvent" } },
			new AnimatorState { trigger = "Close", length = PopupAniLength, events = new[] { "PopupCloseCompleteEvent" } },
		};

		Transform panel = popup.panel.transform;
		MakeButton("BtnContinue", panel, popup.OnBtnSelect_ContinueGame);
		MakeButton("BtnReStart", panel, popup.OnBtnSelect_ReStart);
		MakeButton("BtnRetry", panel, popup.OnBtnSelect_Retry);
		MakeButton("BtnGoBack", panel, popup.OnBtnSelect_GoBack);

		popup.optionSetting = MakeOptionSetting(panel);
		return AsPrefab(popup.gameObject);
	}

	/// <summary>
	/// The tilt tutorial: the joystick (pad) and the tilt choice.
	/// </summary>
	static GameObject BuildTutorialControl()
	{
		TutorialControl tutorial = Make<TutorialControl>("TutorialControl", null);
		MakeControlModeButton("BtnPad", tutorial, true);
		MakeControlModeButton("BtnTiltMode", tutorial, false);
		return AsPrefab(tutorial.gameObject);
	}

	static void MakeControlModeButton(string name, TutorialControl tutorial, bool isPad)
	{
		Button button = MakeButton(name, tutorial.transform, null);
		ControlModeChoice choice = button.gameObject.AddComponent<ControlModeChoice>();
		choice.tutorial = tutorial;
		choice.isPad = isPad;
		button.onClick.AddListener(choice.OnClick);
	}

	/// <summary>
	/// A panel whose one animation runs when it shows; the behaviour on its state is told when it ends.
	/// </summary>
	static GameObject BuildAnimatedPanel(string name, StateMachineBehaviour behaviour)
	{
		GameObject go = Make(name, null, typeof(Image));
		Animator animator = go.AddComponent<Animator>();
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		animator.states = new AnimatorState[]
		{
			new AnimatorState { length = PopupAniLength, behaviours = new[] { behaviour } },
		};
		return AsPrefab(go);
	}
}

/// <summary>
/// A tutorial button's click with its bool argument, as Unity keeps a listener's argument in the prefab:
/// TutorialControl.SetControlMode(isPad).
/// </summary>
public class ControlModeChoice : MonoBehaviour
{
	public TutorialControl tutorial;
	public bool isPad;

	public void OnClick()
	{
		tutorial.SetControlMode(isPad);
	}
}
