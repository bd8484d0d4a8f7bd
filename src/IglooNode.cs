using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One igloo level in the igloo popup (PanelIgloo): the level, the highest stage it lets the player
/// reach (Iglu.lockStageforUpgrade) and the skins of the igloo store that it unlocks.
/// </summary>
public class IglooNode : MonoBehaviour
{
	public Text levelText;
	public Text stageText;
	public Text skinText;

	/// <summary>
	/// level is 0-based, like UserData.igluLevel; a skin opens at its IGLOO_LEVEL minus one.
	/// </summary>
	public void SetNode(int level)
	{
		levelText.text = "Lv." + (level + 1);
		stageText.text = "Stage " + GameManager.instance.MakeStageName(Iglu.lockStageforUpgrade[level]);

		List<string> skins = new List<string>();
		foreach (IglooSkin skin in DataManager.instance.iglooDataManager.skin_list.Values)
		{
			if (skin.iglooLevel - 1 == level)
			{
				skins.Add(TextLocalization.GetLocalText(skin.nameTag));
			}
		}
		skinText.text = string.Join("\n", skins.ToArray());
	}
}
