/*
 * Base popup that loads its default prefab, opens with a quick scale-in of its background, and
 * closes through handlers the caller supplies. Closing by a touch on the shadow runs at most one
 * handler: the one that takes the popup, else the plain one, else the default close. Hiding
 * through OnPopupOff also lowers the shared open-panel count during play, and it acts on the game
 * only once the last panel is gone.
 */
using UnityEngine;
using UnityEngine.UI;

using ResourceTrey;

public class CommonPopup : Popup
{
	public GameObject	m_popupBG;                //팝업창 배경.
	public GameObject   m_popupShadow;
	
	public Button       m_closeButton;          //타이틀 X버튼 
	
	public Text         m_contentsText;         //내용 

	/// <summary>
	/// 팝업 Off준비 후 호출되는 액션.
	/// </summary>
	public System.Action closeActionHandler1 = null;

    public System.Action<CommonPopup> closeActionHandler2 = null;

    public virtual GameObject Create() {
		
		var prefabData = ResourceTrey.ResourceTrey.Load<Object>("UI/UICommon/Prefabs/CommonPopup_Default") as GameObject;

        return PopupUtil.LoadPopup(prefabData);
    }

    public virtual void StartPopup()
    {
        base.OpenPopup();

        gameObject.SetActive(true);

        m_popupShadow.SetActive(true);
        m_popupBG.SetActive(true);

        // The background grows from 0.2 scale to full size over 0.12 s with a slight overshoot;
        // ignoreTimeScale keeps the animation running while game time is stopped.
        iTween.ScaleFrom(m_popupBG, iTween.Hash(
									            "scale", new Vector3(0.2f, 0.2f, 1.0f),
									            "time", 0.12f,
									            "easetype", iTween.EaseType.easeOutBack,
                                                "ignoreTimeScale", true ) );
    }
    
	public override void OnCloseAction()
    {
        base.OnCloseAction();
    }

    public override void OnCloseAction(Popup popup)
    {
        base.OnCloseAction(popup);
    }

	public void OnPopupOff() 
	{
		m_popupBG.SetActive(false);

		m_popupShadow.SetActive(false);

        // popup off 중에 화장실 다녀오거나 할때 lifebar 서 다시 resume 되버림.
        // 그래서 해당 조건일때만 pause 되도록. 시간도 미리 멈춰줬으니 멈춘게 no problem
        if (GameManager.instance.isPlaying)
        {
            // The count is lowered only during play, and while other panels stay open pauseAni is
            // not called.
            if (--PopupUtil.panelCount > 0)
            {
                return ;
            }
            GameManager.instance.pauseAni(false, true);
        }
    }

    public void OnBackShadowTouchOff() {

        OnPopupOff();
    }

    public void OnBackShadowTouchClose()
    {
        if (closeActionHandler2 != null)
        {
            closeActionHandler2(this);
        }
        else if (closeActionHandler1 != null)
        {
            closeActionHandler1();
        }
        else
        {
            OnCloseAction();
        }
    }

    public override void OpenComplete()
    {
    }
}
