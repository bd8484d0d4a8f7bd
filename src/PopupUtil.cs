/*
 * Creates popups from prefabs under the popup canvas and counts how many are open. The core
 * LoadPopup instantiates the prefab at local origin with unit scale and increments panelCount. It
 * pauses game animation during play, then opens the first popup component it finds. The button
 * overloads add labelled buttons through PopupButton and call StartPopup. Other helpers set the
 * title, contents, size, canvas and cancel-key lock.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Popup유틸
/// </summary>
public class PopupUtil : MonoBehaviour {
	/// <summary>
	/// Shared open-popup count. Each load increments it. The close paths in Popup and
	/// CommonPopupPanel decrement it and resume game animation when it drops to zero during play.
	/// </summary>
	public static int panelCount = 0;

	#region Util_Function

	public static GameObject LoadPopup(GameObject popupPrefab, Transform targetTransform)
	{
		// The popup is first placed under the popup canvas, then moved. SetParent keeps its world
		// position by default.
		GameObject outputObj = LoadPopup(popupPrefab);
		if (outputObj == null)
			return null;

		outputObj.transform.SetParent(targetTransform);

		return outputObj;
	}

	/// <summary>
	/// 팝업을 불러오는 function.
	/// </summary>
	/// <returns>불러온 팝업 게임오브젝트.</returns>
	/// <param name="popupPrefab">팝업 프리팹</param>
	public static GameObject LoadPopup(GameObject popupPrefab, object param1 = null)
	{
		// A null prefab or a missing canvas returns null before anything is instantiated or
		// counted.
		if (popupPrefab == null)
			return null;

		Transform canvasObj = Util.GetPopupCanvas();
		if (canvasObj == null)
			return null;

		GameObject outputObj = (GameObject)Instantiate(popupPrefab);
		if (outputObj == null)
			return null;

		// The count rises before any open call, so every close path has an increment to balance.
		PopupUtil.panelCount++;

		outputObj.transform.SetParent(canvasObj);
		outputObj.transform.localScale = Vector3.one;
		outputObj.transform.localPosition = Vector3.zero;
		
		if (GameManager.instance.isPlaying)
			GameManager.instance.pauseAni(true, true);

		// CommonPopupPanel is checked before Popup because it derives from Popup. Popup's
		// parameterless OpenPopup would only set isActive, without activating or animating the
		// panel.
		if (outputObj.GetComponent<CommonPopupPanel>() != null)
			outputObj.GetComponent<CommonPopupPanel>().OpenPopup(param1);
		else if (outputObj.GetComponent<CommonPopup>() != null)
			outputObj.GetComponent<CommonPopup>().OpenPopup();
		else if (outputObj.GetComponent<Popup>() != null)
			outputObj.GetComponent<Popup>().OpenPopup();
		
		return outputObj;
	}

	/// <summary>
	/// 버튼 하나짜리 팝업
	/// </summary>
	/// <returns>버튼1, 팝업</returns>
	public static GameObject LoadPopup(GameObject popupPrefeb, string btn1Name, Action<CommonPopup> handler1)
	{
		GameObject outputObj = LoadPopup(popupPrefeb);
		if (outputObj == null)
			return null;

		PopupButton buttonHandler = outputObj.GetComponent<PopupButton>();
		// A prefab without PopupButton returns null, but the instantiated popup stays in the
		// canvas and counted.
		if (buttonHandler == null)
			return null;

		buttonHandler.AddButton(btn1Name, handler1);
		// A missing CommonPopup component throws NullReferenceException here and in the other
		// button overloads.
		outputObj.GetComponent<CommonPopup>().StartPopup();

		return outputObj;
	}

	/// <summary>
	/// 버튼 두개짜리 팝업
	/// </summary>
	/// <returns>버튼 1,2 팝업</returns>
	public static GameObject LoadPopup(GameObject popupPrefeb, string btn1Name, Action handler1, string btn2Name, Action handler2)
	{
		GameObject outputObj = LoadPopup(popupPrefeb);
		if (outputObj == null)
			return null;

		PopupButton buttonHandler = outputObj.GetComponent<PopupButton>();
		if (buttonHandler == null)
			return null;

		buttonHandler.AddButton(btn1Name, handler1);
		buttonHandler.AddButton(btn2Name, handler2);
		outputObj.GetComponent<CommonPopup>().StartPopup();
		// The second button's handler is stored in the closeActionHandler field that matches its
		// delegate type: closeActionHandler1 for Action, closeActionHandler2 for
		// Action<CommonPopup>.
		outputObj.GetComponent<CommonPopup>().closeActionHandler1 = handler2;

		return outputObj;
	}

	/// <summary>
	/// 버튼 두개짜리 팝업
	/// 핸들러 1의 타입은 (CommonPopup)
	/// </summary>
	/// <returns>버튼 1,2 팝업</returns>
	public static GameObject LoadPopup(GameObject popupPrefeb, string btn1Name, Action<CommonPopup> handler1, string btn2Name, Action handler2)
	{
		GameObject outputObj = LoadPopup(popupPrefeb);
		if (outputObj == null)
			return null;

		PopupButton buttonHandler = outputObj.GetComponent<PopupButton>();
		if (buttonHandler == null)
			return null;

		buttonHandler.AddButton(btn1Name, handler1);
		buttonHandler.AddButton(btn2Name, handler2);
		outputObj.GetComponent<CommonPopup>().StartPopup();
		outputObj.GetComponent<CommonPopup>().closeActionHandler1 = handler2;

		return outputObj;
	}

	/// <summary>
	/// 버튼 두개짜리 팝업
	/// 핸들러 2의 타입은 (CommonPopup)
	/// </summary>
	/// <returns>버튼 1,2 팝업</returns>
	public static GameObject LoadPopup(GameObject popupPrefeb, string btn1Name, Action handler1, string btn2Name, Action<CommonPopup> handler2)
	{
		GameObject outputObj = LoadPopup(popupPrefeb);
		if (outputObj == null)
			return null;

		PopupButton buttonHandler = outputObj.GetComponent<PopupButton>();
		if (buttonHandler == null)
			return null;

		buttonHandler.AddButton(btn1Name, handler1);
		buttonHandler.AddButton(btn2Name, handler2);
		outputObj.GetComponent<CommonPopup>().StartPopup();
		outputObj.GetComponent<CommonPopup>().closeActionHandler2 = handler2;

		return outputObj;
	}

	/// <summary>
	/// 버튼 두개짜리 팝업
	/// 핸들러 1,2의 타입은 (CommonPopup)
	/// </summary>
	/// <returns>버튼 1,2 팝업</returns>
	public static GameObject LoadPopup(GameObject popupPrefeb, string btn1Name, Action<CommonPopup> handler1, string btn2Name, Action<CommonPopup> handler2)
	{
		GameObject outputObj = LoadPopup(popupPrefeb);
		if (outputObj == null)
			return null;

		PopupButton buttonHandler = outputObj.GetComponent<PopupButton>();
		if (buttonHandler == null)
			return null;

		buttonHandler.AddButton(btn1Name, handler1);
		buttonHandler.AddButton(btn2Name, handler2);
		outputObj.GetComponent<CommonPopup>().StartPopup();
		outputObj.GetComponent<CommonPopup>().closeActionHandler2 = handler2;

		return outputObj;
	}

	/// <summary>
	/// 팝업 제목 설정
	/// </summary>
	/// <param name="popupObj">Popup object.</param>
	/// <param name="titleText">Title text.</param>
	public static void SetPopupTitle(GameObject popupObj, string titleText)
	{
		// A popup without CommonPopup_Title is left untouched.
		if (popupObj == null)
			return;
		
		CommonPopup_Title tmpPopupTitle = popupObj.GetComponent<CommonPopup_Title>();
		if (tmpPopupTitle != null)
		{
			popupObj.GetComponent<CommonPopup_Title>().m_titleText.font = TextLocalization.GetFont();
			popupObj.GetComponent<CommonPopup_Title>().m_titleText.text = titleText;
		}		
	}

	public static void SetPopupContents(GameObject popupObj, string titleText, string contentsText)
	{
		if (popupObj == null)
			return;

		// A null title leaves the current title as it is. The contents text is always set and
		// needs a CommonPopup component.
		if (titleText != null)
			SetPopupTitle(popupObj, titleText);

		popupObj.GetComponent<CommonPopup>().m_contentsText.font = TextLocalization.GetFont();
		popupObj.GetComponent<CommonPopup>().m_contentsText.text = contentsText;
	}

	public static void SetPopupSize(GameObject popupObj, float width, float height)
	{
		if (popupObj == null)
			return;
		
		// sizeDelta equals the background's size only when its anchors do not stretch.
		popupObj.GetComponent<CommonPopup>().m_popupBG.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
	}

	public static void DisableCloseBtn(GameObject popupObj)
	{
		// popupObj must not be null. The close button is hidden only if one is assigned, and the
		// cancel key is locked in every case.
		if (popupObj.GetComponent<CommonPopup>().m_closeButton != null)
			popupObj.GetComponent<CommonPopup>().m_closeButton.gameObject.SetActive(false);

		SetCancelKeyLock(popupObj);
	}

	public static void SetCancelKeyLock(GameObject popupObj)
	{
		// CommonPopupPanel derives from Popup, so its panels are locked through this check too.
		if (popupObj.GetComponent<Popup>() != null)
			popupObj.GetComponent<Popup>().SetCancelKeyLock(true);
	}   	

	public static void SetPopupCanvas(GameObject popupObj, Transform canvas)
	{
		if (popupObj == null)
			return;

		// The local position is saved and restored, so the popup keeps the same offset inside its
		// new canvas. Nothing changes if it is already under that canvas.
		Vector3 tmpPos = popupObj.transform.localPosition;
		if (popupObj.transform.parent != canvas)
		{
			popupObj.transform.SetParent(canvas);
			popupObj.transform.localPosition = tmpPos;
		}
	}
	#endregion
	
} // END OF PopupUtil
