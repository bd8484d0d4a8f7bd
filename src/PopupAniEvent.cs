/*
 * Forwards open and close animation-end events to the parent transform through SendMessage.
 */
using UnityEngine;

public class PopupAniEvent : MonoBehaviour {
	public PopupAniEvent()
	{
	}

	public void PopupOpenCompleteEvent()
	{
		transform.parent.SendMessage("PopupOpenComplete");
	}

	public void PopupCloseCompleteEvent()
	{
		transform.parent.SendMessage("PopupCloseComplete");
	}
} // END OF PopupAniEvent
