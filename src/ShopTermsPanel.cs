/*
 * Terms popup that resets its scroll content to y -500 each time it opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTermsPanel : CommonPopupPanel
{
    public ScrollRect scrollRect;
    public override void OpenPopup(object param1 = null)
    {
        base.OpenPopup(param1);

        scrollRect.content.anchoredPosition = new Vector2(0, -500);
    }
}
