// The notice popup (ButtonInfo.prefNoticePanel), built in code: the notice's image, its text in a scroll view,
// the time left, the link button, "don't see again" and the close button. The loading scene hands it to the HUD.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static GameObject noticePanelPrefab;

	static partial void RegisterNotice()
	{
		noticePanelPrefab = BuildNoticePanel();
	}

	static GameObject BuildNoticePanel()
	{
		GameObject root = Make("NoticePanel", null, typeof(Image), typeof(Animator), typeof(NoticePanel));
		NoticePanel panel = root.GetComponent<NoticePanel>();
		// The open clip ends in OpenComplete, which loads the content; the close clips in CloseComplete.
		Animator anim = root.GetComponent<Animator>();
		anim.states = new[]
		{
			new AnimatorState { events = new[] { "OpenComplete" } },
			new AnimatorState { trigger = "Close", events = new[] { "CloseComplete" } },
			new AnimatorState { trigger = "Destroy", events = new[] { "CloseComplete" } },
		};

		panel.notiImage = Make<Image>("NotiImage", root.transform);
		panel.notiImage.gameObject.SetActive(false);
		panel.notiScrollRect = Make<ScrollRect>("NotiScrollRect", root.transform);
		GameObject content = Make("Content", panel.notiScrollRect.transform);
		panel.notiScrollRect.content = (RectTransform)content.transform;
		panel.notiText = MakeText("NotiText", content.transform);
		panel.notiScrollRect.gameObject.SetActive(false);

		panel.remainTimeObj = Make("RemainTime", root.transform);
		panel.remainTimeText = MakeText("RemainTimeText", panel.remainTimeObj.transform);
		panel.btnLinkUrl = MakeButton("BtnLinkUrl", root.transform, panel.OnBtnSelect_NoticeView);
		panel.dontSeeAgain = Make<Toggle>("DontSeeAgain", root.transform);
		panel.dontSeeAgain.onValueChanged.AddListener(panel.OnBtnSelect_DontSeeAgain);
		TogglePress press = Make<TogglePress>("BtnDontSeeAgain", panel.dontSeeAgain.transform);
		press.toggle = panel.dontSeeAgain;
		press.gameObject.AddComponent<Image>();
		press.gameObject.AddComponent<Button>().onClick.AddListener(press.Flip);
		MakeButton("BtnNoticeClose", root.transform, panel.ClosePopup);

		return AsPrefab(root);
	}
}

/// <summary>
/// A tap on a Toggle: flips it, which raises its onValueChanged.
/// </summary>
public class TogglePress : MonoBehaviour
{
	public Toggle toggle;

	public void Flip()
	{
		toggle.isOn = !toggle.isOn;
	}
}
