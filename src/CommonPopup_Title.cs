using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common popup with a localized title.
/// </summary>
public class CommonPopup_Title : CommonPopup
{
    public Text m_titleText;            //타이틀

    public override GameObject Create()
    {
        return base.Create();
    }
    public GameObject Create(string title)
    {
        // The base Create loads the prefab; the font and title are set on the popup it returns.
        GameObject popup = Create();
        PopupUtil.SetPopupTitle(popup, title);
       
        return popup;
    }
}
