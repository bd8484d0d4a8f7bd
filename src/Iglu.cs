using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The igloo on the title screen. Its level (UserData.igluLevel, 0-based) bounds the stages that
/// can be played: lockStageforUpgrade[level] is the highest stage key playable at that level.
/// </summary>
public class Iglu : MonoBehaviour
{
	/// <summary>
	/// One field of 25 stages per igloo level, for levels 0 to Define.igluMaxLevel.
	/// </summary>
	public static int[] lockStageforUpgrade = { 25, 50, 75, 100, 125, 150, 175, 200, 225, 250, 275, 300, 325 };

	public Text levelText = null;

	/// <summary>
	/// The igloo's info popup (PanelIgloo), opened by a tap on the igloo.
	/// </summary>
	public GameObject prefPanelIgloo = null;

	void Start()
	{
		UpdateContent();
	}

	/// <summary>
	/// Shows the igloo's current level.
	/// </summary>
	public void UpdateContent()
	{
		if (levelText != null)
		{
			levelText.text = "Lv." + (DataManager.instance.userData.igluLevel.GetValue() + 1);
		}
	}

	public void OnButtonIgloo()
	{
		PopupUtil.LoadPopup(prefPanelIgloo);
	}
}
