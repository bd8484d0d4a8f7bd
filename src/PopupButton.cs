/*
 * Manages up to two popup buttons. Each slot has a group object and two Button variants, and both
 * variants get the same label. AddButton fills slots in order and stores, for that slot index,
 * either a plain Action or one that receives the popup's CommonPopup. OnBtnSelect runs the
 * CommonPopup action for a slot if one is set, otherwise the plain one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopupButton : MonoBehaviour {
	private Action[] btnActions;
	private Action<CommonPopup>[] btnActionWithPopup; // 버튼을 누를 때, 팝업도 넘겨주기

	public const int POPUP_BUTTON_MAX_COUNT = 2;	// 2개까지 밖에 못 들어감, 3개 이상 들어갈 경우 추가해야함

	public GameObject[] m_buttonGroup = new GameObject[POPUP_BUTTON_MAX_COUNT];
	public Button[] m_button1 = new Button[POPUP_BUTTON_MAX_COUNT];
	public Button[] m_button2 = new Button[POPUP_BUTTON_MAX_COUNT];

	private int m_buttonCount; // 현재 버튼이 몇개인지

	void Awake()
	{
		// Both array slots must be assigned, because Awake indexes them directly.
		m_buttonGroup[0].SetActive(false);
		m_buttonGroup[1].SetActive(false);
	}

	public bool AddButton(string btnName)
	{
		if (m_buttonCount >= POPUP_BUTTON_MAX_COUNT)
			return false;

		// Hiding both groups first means only the group for the latest count stays shown. After
		// two adds, group 0 is off and group 1 is on.
		m_buttonGroup[0].SetActive(false);
		m_buttonGroup[1].SetActive(false);

		// 버튼 켜기
		m_buttonGroup[m_buttonCount].SetActive(true);

		SetButton(m_button1[m_buttonCount], btnName);
		SetButton(m_button2[m_buttonCount], btnName);

		m_buttonCount++;

		return true;
	}

	public void AddButton(string btnName, Action btnAction)
	{
		// m_buttonCount-1 is the slot just filled. When both slots are already used, the action is
		// dropped.
		if (AddButton(btnName))
			SetButtonAction(m_buttonCount-1, btnAction);
	}

	public void AddButton(string btnName, Action<CommonPopup> btnAction)
	{
		if (AddButton(btnName))
			SetButtonAction(m_buttonCount-1, btnAction);
	}

	public void SetButton(Button targetBtn, string btnName)
	{
		// The label is set only when an object named "BtnNameText" with a Text component is found.
		// Otherwise the button keeps its existing text.
		var tmpTr = TransformUtil.FindChildToTerminal(targetBtn.transform, "BtnNameText");
		if (tmpTr != null)
		{
			var tmpText = tmpTr.GetComponent<Text>();
			if (tmpText != null)
			{
				tmpText.font = TextLocalization.GetFont();
				tmpText.text = btnName;
			}
		}
	}

	public void SetButtonAction(int index, Action btnAction)
	{
		// Created on first use with room for both slots. Untouched slots stay null.
		if (btnActions == null)
			btnActions = new Action[POPUP_BUTTON_MAX_COUNT];

		btnActions[index] = btnAction;
	}

	public void SetButtonAction(int index, Action<CommonPopup> btnAction)
	{
		if (btnActionWithPopup == null)
			btnActionWithPopup = new Action<CommonPopup>[POPUP_BUTTON_MAX_COUNT];

		btnActionWithPopup[index] = btnAction;
	}

	public void OnBtnSelect(int index)
	{
		// The CommonPopup-taking action wins if both are set. An index above 1 throws
		// IndexOutOfRangeException.
		if (btnActionWithPopup != null && btnActionWithPopup[index] != null)
			btnActionWithPopup[index](this.GetComponent<CommonPopup>());
		else if (btnActions != null && btnActions[index] != null)
			btnActions[index]();
	}
} // END OF PopupButton
