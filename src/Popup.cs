using UnityEngine;
using System;

/// <summary>
/// PopupUtil.panelCount counts open popups. When the last one closes during play, the game
/// animation is resumed.
/// </summary>
public class Popup : MonoBehaviour {
	protected bool isCancelKeyLock = false;
	public Action cancelKeyOverride = null;

	[HideInInspector]
	public bool isActive = false;

	public virtual void OpenPopup()
	{
		isActive = true;
	}

	protected void OnClose()
	{
		isActive = false;

		// The decrement runs first, so the count drops even when not playing.
		if (--PopupUtil.panelCount <= 0 && GameManager.instance.isPlaying)
			GameManager.instance.pauseAni(false, true);
	}

	public virtual void OnCloseAction()
	{
		// Destroy is deferred to the end of the frame, so OnClose still runs on this object.
		Destroy(gameObject);
		OnClose();
	}

	public virtual void OnCloseAction(Popup popup)
	{
		// The given popup is destroyed, but the count and isActive of this instance are the ones
		// updated.
		Destroy(popup.gameObject);
		OnClose();
	}

	public virtual void SetCancelKeyLock(bool isLock = true)
	{
		isCancelKeyLock = isLock;
	}

	public virtual bool IsCancelKeyLock()
	{
		return isCancelKeyLock;
	}

	#region AniEvent

	/// <summary>
	/// Event at last frame of the open ani
	/// </summary>
	public virtual void OpenComplete()
	{
	}

	/// <summary>
	/// Event at last frame of the close ani
	/// </summary>
	public virtual void CloseComplete()
	{
		Destroy(gameObject);
		OnClose();
	}

	#endregion
} // END OF Popup
