using UnityEngine;

/// <summary>
/// The settings toggles (music, sound effects, push notifications, tilt or joystick control), used
/// by the title's bottom buttons and the in-game pause popup. Init shows the saved options on the
/// toggles; a press applies the new value at once and saves the options. A toggle left unset is
/// not on that panel.
/// </summary>
public class GameOptionSetting : MonoBehaviour
{
	public OnOffButtonObject bgmButton;
	public OnOffButtonObject fxButton;
	public OnOffButtonObject pushButton;
	/// <summary>
	/// On: the penguin is steered by tilting the device; off: by the on-screen joystick.
	/// </summary>
	public OnOffButtonObject tiltButton;

	public void Init()
	{
		SetButtons(true);
	}

	/// <summary>
	/// The panel is closing: its toggles stop acting on the options until the next Init.
	/// </summary>
	public void DeInit()
	{
		SetButtons(false);
	}

	private void SetButtons(bool isListening)
	{
		GameOptions options = GameManager.instance.options;
		SetButton(bgmButton, options.isBgmOn, isListening ? OnBgm : null);
		SetButton(fxButton, options.isFxSoundOn, isListening ? OnFx : null);
		SetButton(pushButton, options.isPushOn, isListening ? OnPush : null);
		SetButton(tiltButton, options.tiltMode != GameOptions.TILT_MODE.JOYSTICK, isListening ? OnTilt : null);
	}

	private static void SetButton(OnOffButtonObject button, bool isOn, System.Action<bool> listener)
	{
		if (button != null)
		{
			button.SetButton(isOn, listener);
		}
	}

	private void OnBgm(bool isOn)
	{
		GameManager.instance.options.isBgmOn = isOn;
		AudioManager.instance.SetEnableBG(isOn);
		GameManager.instance.options.SaveOptions();
	}

	private void OnFx(bool isOn)
	{
		GameManager.instance.options.isFxSoundOn = isOn;
		AudioManager.instance.SetEnableFX(isOn);
		GameManager.instance.options.SaveOptions();
	}

	private void OnPush(bool isOn)
	{
		GameManager.instance.options.isPushOn = isOn;
		PushNotificationManager.instance.SetEnable(isOn);
		GameManager.instance.options.SaveOptions();
	}

	/// <summary>
	/// Tilt uses 45 degrees, as the tutorial's choice does, and is recalibrated to the current pose
	/// when a stage is being played.
	/// </summary>
	private void OnTilt(bool isOn)
	{
		GameOptions options = GameManager.instance.options;
		if (isOn)
		{
			options.tiltMode = GameOptions.TILT_MODE.DEGREE_45;

			if (PlayManager.instanceEnabled)
			{
				PlayManager.instance.InitAccel();
			}
		}
		else
		{
			options.tiltMode = GameOptions.TILT_MODE.JOYSTICK;
		}

		options.SaveOptions();
	}
}
