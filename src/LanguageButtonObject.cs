using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of LanguageSettingPanel's list: a language under its own name. A press makes it the
/// panel's choice and moves the check onto it; the row of the current language starts as the
/// choice.
/// </summary>
public class LanguageButtonObject : MonoBehaviour
{
	public Text languageText;
	public GameObject checkObject;

	private LanguageSettingPanel panel;
	private TextLocalization.LANGUAGE_CODE languageCode;

	public void SetButton(LanguageSettingPanel _panel, TextLocalization.LANGUAGE_CODE _languageCode, bool isOn)
	{
		panel = _panel;
		languageCode = _languageCode;
		name = "Language_" + languageCode;
		languageText.text = TextLocalization.GetLanguageText(languageCode);
		checkObject.SetActive(false);

		if (isOn)
		{
			OnBtnSelect();
		}
	}

	public void OnBtnSelect()
	{
		if (panel.curLanguageBtn != null)
		{
			panel.curLanguageBtn.checkObject.SetActive(false);
		}

		panel.curLanguageBtn = this;
		checkObject.SetActive(true);
		panel.ChoiceLanguage(languageCode);
	}
}
