// The settings' popups, built in code: the language list (LanguageSettingPanel, a LanguageButtonObject row
// per language), the sign-out by nickname (SignOutPanel) and the review prompt (GUIRecommendCtrl), and the
// buttons that open them: the language on the title and the stage map (its label is the current language's
// name), the sign-out and the review on the title. The option toggles are in the bottom bar (TitleScene.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static GameObject languagePanelPrefab;
	static GameObject signOutPanelPrefab;
	static GameObject recommendPrefab;

	static partial void RegisterSettings()
	{
		languagePanelPrefab = BuildLanguageSettingPanel();
		signOutPanelPrefab = BuildSignOutPanel();
		recommendPrefab = BuildRecommendPopup();
	}

	/// <summary>
	/// The settings' buttons on a scene's canvas; the sign-out and the review only on the title.
	/// </summary>
	static void MakeSettingButtons(Transform canvas, bool isTitle)
	{
		// The language panel is kept once closed (isDontDestroy) and opened again, as its OpenPopup expects.
		LanguageSettingPanel kept = null;
		Button language = MakeButton("BtnLanguage", canvas, () =>
		{
			if (kept) kept.OpenPopup();
			else kept = PopupUtil.LoadPopup(languagePanelPrefab).GetComponent<LanguageSettingPanel>();
		});
		MakeText("LanguageName", language.transform).gameObject.AddComponent<TextLocalization>().strKey = "LANGUAGE_NAME";
		if (isTitle)
		{
			MakeButton("BtnSignOut", canvas, () => PopupUtil.LoadPopup(signOutPanelPrefab));
			MakeButton("BtnReview", canvas, () => PopupUtil.LoadPopup(recommendPrefab));
		}
	}

	/// <summary>
	/// The list the panel fills from its spare row (prefLanguageBtn), and the close button that applies the choice.
	/// </summary>
	static GameObject BuildLanguageSettingPanel()
	{
		LanguageSettingPanel panel = Make<LanguageSettingPanel>("LanguageSettingPanel", null);
		panel.scrollRect = Make<ScrollRect>("ScrollView", panel.transform);
		panel.scrollRect.content = (RectTransform)Make("Content", panel.scrollRect.transform).transform;

		Button row = MakeButton("LanguageButton", panel.transform, null);
		LanguageButtonObject rowObject = row.gameObject.AddComponent<LanguageButtonObject>();
		rowObject.languageText = MakeText("LanguageText", row.transform);
		rowObject.checkObject = Make("Check", row.transform, typeof(Image));
		row.onClick.AddListener(rowObject.OnBtnSelect);
		panel.prefLanguageBtn = row.gameObject;

		MakeButton("BtnLanguageClose", panel.transform, panel.ClosePopup);
		return AsPrefab(panel.gameObject);
	}

	/// <summary>
	/// The nickname field (each change is checked), its match and mismatch icons, the warning and the run button.
	/// </summary>
	static GameObject BuildSignOutPanel()
	{
		SignOutPanel panel = Make<SignOutPanel>("SignOutPanel", null);
		InputField input = Make<InputField>("NicknameInput", panel.transform);
		input.onValueChanged.AddListener(panel.OnValueChange);
		panel.icon_ok = Make("IconOK", input.transform, typeof(Image));
		panel.icon_no = Make("IconNo", input.transform, typeof(Image));
		panel.impossibleMsg = MakeText("ImpossibleMsg", panel.transform, "The nickname does not match.");
		MakeButton("BtnSignOutRun", panel.transform, panel.OnBtnSelect_SignoutRun);
		MakeButton("BtnSignOutClose", panel.transform, panel.ClosePopup);
		return AsPrefab(panel.gameObject);
	}

	static GameObject BuildRecommendPopup()
	{
		GUIRecommendCtrl popup = Make<GUIRecommendCtrl>("GUIRecommend", null);
		popup._recommendText = MakeText("RecommendText", popup.transform);
		popup._recommendText.gameObject.AddComponent<TextAlignV>();
		MakeButton("BtnRecommendOK", popup.transform, popup.OnOK);
		MakeButton("BtnRecommendCancel", popup.transform, popup.OnCancel);
		return AsPrefab(popup.gameObject);
	}
}
