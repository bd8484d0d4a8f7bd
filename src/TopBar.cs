using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top bar of the HUD: the player's fish, ice and igloo level.
/// </summary>
public class TopBar : UIButton
{
	public Text fishText;
	public Text iceText;
	public Text iglooLevelText;

	private GameManager.GAME_MODE mode = GameManager.GAME_MODE.STORY;

	public override void Init(bool _isOn, GameSceneManager.TYPE scene = GameSceneManager.TYPE.NONE)
	{
		base.Init(_isOn, scene);

		if (_isOn)
		{
			UpdateTopValueAll();
		}
	}

	/// <summary>
	/// The bar shows the values of the given game mode; story mode is the only one, with the
	/// player's own goods.
	/// </summary>
	public void SetMode(GameManager.GAME_MODE _mode)
	{
		mode = _mode;
		UpdateTopValueAll();
	}

	/// <summary>
	/// Redraws every value from the user data; called after anything changes the goods.
	/// </summary>
	public void UpdateTopValueAll()
	{
		UserData userData = DataManager.instance.userData;
		if (userData == null)
		{
			return;
		}

		fishText.text = userData.fish.GetAmount().ToString();
		iceText.text = userData.ice.GetAmount().ToString();
		// The level is kept 0-based; the bar shows it from 1.
		iglooLevelText.text = "Lv." + (userData.igluLevel.GetValue() + 1);
	}
}
