using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// System message popup (prefab "UI/Panel_System_Message"), opened by GameManager.LoadSystemPopup:
/// shows the message given to OpenPopup and has one OK button. completeHandler runs once when the
/// popup closes, whichever way it is closed.
/// </summary>
public class SystemMessagePanel : CommonPopupPanel
{
	public Text messageText;

	public Action completeHandler = null;

	public override void OpenPopup(object param1 = null)
	{
		base.OpenPopup(param1);

		messageText.font = TextLocalization.GetFont();
		messageText.text = (param1 != null) ? param1.ToString() : string.Empty;
	}

	public override void ClosePopup(bool isDestroy)
	{
		base.ClosePopup(isDestroy);

		// Cleared before the call, so a second close does not run it again.
		if (completeHandler != null)
		{
			Action handler = completeHandler;
			completeHandler = null;
			handler();
		}
	}

	public void OnBtnSelect_OK()
	{
		ClosePopup(true);
	}
}
