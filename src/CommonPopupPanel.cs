/*
 * Shows and hides a Popup-derived panel. Without an Animator it simply toggles the GameObject.
 * With one, it fires "Open", "Close" or "Destroy" triggers, and the animation later calls
 * OpenComplete or CloseComplete. isActive is set on open and cleared on close, and the completion
 * callbacks check it, so a close that finishes after a reopen is ignored. CloseComplete then
 * either deactivates or destroys the object and runs Popup.OnClose.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class CommonPopupPanel : Popup {
	protected Animator anim;
	protected object param;

	[HideInInspector]
	public bool isDontDestroy = false; // 팝업을 파괴할때 destroy 하지 않고 active만 false 시킴

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	public virtual void OpenPopup(object param1 = null)
	{
		param = param1;

		// Awake does not run while the object is inactive, so the Animator may still be unset when
		// a popup is opened.
		if (anim == null)
			anim = GetComponent<Animator>();
		
		if (anim == null) // 애니메이터가 없다면 SetActive로 보여주기
		{
			gameObject.SetActive(true);
			isActive = true;
		}
		else
		{
			// An already visible panel only has its pending Open trigger cleared. An inactive one
			// is enabled instead, which restarts its Animator.
			if (gameObject.activeSelf)
				ResetTriggerOpen();
			else
				gameObject.SetActive(true);

			isActive = true;
		}
	}

	public virtual void ClosePopup()
	{
		ClosePopup(false);
	}

	public virtual void ClosePopup(bool isDestroy)
	{
		isActive = false;

		if (anim == null)
			anim = GetComponent<Animator>();

		if (anim == null)
		{
			CloseComplete();
		}
		else
		{
			// DestroyPopup and OnCloseAction arrive here with true and fire "Destroy". A plain
			// ClosePopup fires "Close".
			if (isDestroy)
				anim.SetTrigger("Destroy");
			else
				anim.SetTrigger("Close");
		}

		// 주요 팝업이 닫히고 게임 진행 중이었을 경우
		if (GameManager.instance.isPlaying && --PopupUtil.panelCount <= 0)
			GameManager.instance.pauseAni(false, true);
	}

	public virtual void DestroyPopup()
	{
		ClosePopup(true);
	}

	public override void OnCloseAction()
	{
		DestroyPopup();
	}

	public override void OnCloseAction(Popup popup)
	{
		DestroyPopup();
	}

	public void SetTriggerOpen()
	{
		isActive = true;
		if (anim == null)
			anim = GetComponent<Animator>();
		
		if (anim != null)
			anim.SetTrigger("Open");
	}

	/// <summary>
	/// 이미 Open된 경우, 트리거 중복을 막기 위해 open 트리거를 Reset
	/// </summary>
	public void ResetTriggerOpen()
	{
		isActive = true;
		if (anim == null)
			anim = GetComponent<Animator>();

		// Open is reset only if the controller actually has a parameter named "Open".
		if (anim != null && anim.parameters != null)
		{
			for (int i = 0; i < anim.parameters.Length; ++i)
			{
				if (anim.parameters[i].name == "Open")
				{
					anim.ResetTrigger("Open");
				}
			}
		}	
	}

	public override void OpenComplete()
	{
		if (!isActive)
			return;

		base.OpenComplete();
	}

	public override void CloseComplete()
	{
		if (isActive)
			return; // 재실행으로 애니메이션이 되살아난 경우

		if (isDontDestroy)
			gameObject.SetActive(false);
		else
			Destroy(gameObject);

		OnClose();
	}
} // END OF CommonPopupPanel
