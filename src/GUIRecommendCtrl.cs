/*
 * Shows a localized review prompt; OK opens a store page and sets a saved flag that makes
 * IsAvailable false from then on.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIRecommendCtrl : CommonPopupPanel
{
	public Text _recommendText;

	public const string _savedParamName = "RecommendAvailable";

	public static bool IsAvailable()
	{
		// A missing key defaults to 0, meaning available.
		bool bAvailable = PlayerPrefs.GetInt(_savedParamName, 0) == 0;
		return bAvailable;
	}
	
	void OnEnable()
	{
		_recommendText.text = TextLocalization.GetLocalText("REVIEW");
	}

	public void OnOK()
	{
		Application.OpenURL("market://details?id=com.synorio.airpenguin");
		PlayerPrefs.SetInt(_savedParamName, 1);
		ClosePopup(true);
	}

	public void OnCancel()
	{
		ClosePopup(true);
	}
}
