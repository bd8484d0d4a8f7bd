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
        // Sets the font and title on this instance before delegating to the base Create, which
        // loads the prefab.
        m_titleText.font = TextLocalization.GetFont();
        m_titleText.text = title;
       
        return Create();
    }
}
