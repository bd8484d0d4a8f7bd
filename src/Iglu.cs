using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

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
	/// The skins in use (IglooSkin.used), one a line.
	/// </summary>
	public Text skinText = null;

	/// <summary>
	/// The igloo's info popup (PanelIgloo), opened by a tap on the igloo.
	/// </summary>
	public GameObject prefPanelIgloo = null;

	void Start()
	{
		UpdateContent();
	}

	/// <summary>
	/// Shows the igloo's current level and the skins in use.
	/// </summary>
	public void UpdateContent()
	{
		if (levelText != null)
		{
			levelText.text = "Lv." + (DataManager.instance.userData.igluLevel.GetValue() + 1);
		}

		if (skinText != null)
		{
			List<string> skins = new List<string>();
			foreach (IglooSkin skin in DataManager.instance.iglooDataManager.skin_list.Values)
			{
				if (skin.used)
				{
					skins.Add(TextLocalization.GetLocalText(skin.nameTag));
				}
			}
			skinText.text = string.Join("\n", skins.ToArray());
		}
	}

	public void OnButtonIgloo()
	{
		PopupUtil.LoadPopup(prefPanelIgloo);
	}
}
