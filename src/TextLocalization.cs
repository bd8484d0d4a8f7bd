/*
 * Localizes UI Text components. A static table, loaded from the Data/language resource, maps each
 * string key to its text per language; on enable, each component puts in its key's text, applies
 * the font and size factor for the current language, and narrows itself horizontally if the text
 * is too wide. The chosen language is stored with Util.ES2Save, and on the first run it is picked
 * from the device's system language. GetLocalText and GetLanguageText load the table on demand,
 * but GetFont and SetLocalizationText read defaultLocalizationNodes directly, so LoadLanguage must
 * have run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class TextLocalization : MonoBehaviour
{
    // 지원언어
    public enum LANGUAGE_CODE
    {
        /// <summary>
        /// These values index codeLanguage and defaultLocalizationNodes, and MAX sets the size of
        /// both arrays, so MAX must stay last.
        /// </summary>
        EN = 0,
        KR = 1,
        JP = 2,
        S_CN = 3,
        T_CN = 4,
        MAX = 5
    }

    // 언어 스트링 키 값 (엑셀에 입력)
    static string[] codeLanguage;
    /// <summary>
    /// Fallback font and size factor for each language, indexed by LANGUAGE_CODE and created by
    /// LoadLanguage.
    /// </summary>
    public static LocalNode[] defaultLocalizationNodes;

	public static LANGUAGE_CODE curLanguage;  	// 현재 선택한 언어
    private static bool isLoaded = false;
    /// <summary>
    /// Zero means unset; ReSizeFromRect then records the current localScale once, so later shrinks
    /// are computed from the original scale rather than compounding.
    /// </summary>
    public float initScaleX = 0.0f;
    public float initScaleY = 0.0f;
    private int fontSizeOri;
    /// <summary>
    /// Key into the language table; an empty key leaves the Text's content untouched but still
    /// applies the font settings.
    /// </summary>
    public string strKey;

    static Font defaultFont;
    /// <summary>
    /// Per-component overrides; the first entry whose language matches the current one takes
    /// precedence over defaultLocalizationNodes.
    /// </summary>
    public LocalNode[] specialConfig = null;
    /// <summary>
    /// When false, ReSizeFromRect does nothing.
    /// </summary>
    public bool isResize = true;
    [Serializable]
    public struct LocalNode
    {
        public LANGUAGE_CODE codeLanguage;
        public Font font;
        public int fontSize;
        public float fontSizeRevise;
    }

    public TextLocalization()
    {
    }

    private static JsonData localizationTextJson = null;
   
    public static string GetLocalText(string tag)
    {
        if (isLoaded == false)
        {
            LoadLanguage();
        }
        // Each tag maps to an object keyed by language name, e.g. tag "OK" with KR reads
        // LANGUAGE["OK"]["KR"]; an unknown tag gives an empty string, and the cast expects a
        // string entry.
        if (localizationTextJson.Keys.Contains(tag) == true)
        {
            return (string)localizationTextJson[tag][codeLanguage[(int)curLanguage]];
        }

        return string.Empty;
    }

    // 폰트를 출력한다.
    public static Font GetFont()
    {
        // Indexes by curLanguage without loading first, so LoadLanguage must already have run.
        if( defaultLocalizationNodes[(int)curLanguage].font != null )
        {
            return defaultLocalizationNodes[(int)curLanguage].font;
        }

        return defaultFont;
    }

    // 언어 구하기
    public static LANGUAGE_CODE GetCurLanguage()
    {
        return curLanguage;
    }

    // 언어 선택하기
    public static void SetCurLanguage(LANGUAGE_CODE _index)
    {
        curLanguage = _index;

        // Stored so that LoadLanguage reads it back later instead of detecting the system language
        // again.
        Util.ES2Save("../language_data", "curLanguage", (int)curLanguage);
    }

    public static string GetLanguageText(LANGUAGE_CODE _index)
    {
        if (isLoaded == false)
        {
            LoadLanguage();
        }

        if (localizationTextJson.Keys.Contains("LANGUAGE_NAME") == true)
        {
            // Reads the entry for _index from the reserved LANGUAGE_NAME row, whatever the current
            // language is.
            return (string)localizationTextJson["LANGUAGE_NAME"][codeLanguage[(int)_index]];
        }

        return string.Empty;
    }

    // IAP 언어리스트 reload
    public static void ReLoadLanguageData()
    {
        // Loads only when no table is loaded yet; a table that is already loaded is kept as it is.
        if (localizationTextJson == null)
        {
            LoadLanguage();
            return;
        }

    }


    ///////////////
    // 언어 Data 로드 및 초기화
    public static void LoadLanguage()
    {
        // The file's top-level "LANGUAGE" object becomes the lookup table for all tags.
        JsonData localizationText = ( JsonData) JsonIO.getFileToJsonData("Data/language");
        localizationTextJson = localizationText["LANGUAGE"];
        codeLanguage = new string[(int)TextLocalization.LANGUAGE_CODE.MAX];
        defaultLocalizationNodes = new LocalNode[(int)LANGUAGE_CODE.MAX];
        for (int i = 0; i < (int)TextLocalization.LANGUAGE_CODE.MAX; i++)
        {
            // Enum names become the column keys, so the JSON columns must be spelled EN, KR, JP,
            // S_CN and T_CN.
            codeLanguage[i] = ((TextLocalization.LANGUAGE_CODE)i).ToString();
            defaultLocalizationNodes[i].codeLanguage = (LANGUAGE_CODE)i;
        }

        // Only JP, S_CN and T_CN get a node font here; EN and KR, and any font that fails to load,
        // keep a null font, so lookups fall back to defaultFont.
        defaultFont = Resources.Load<Font>("Fonts/YaFontBold");
        defaultLocalizationNodes[(int)LANGUAGE_CODE.JP].font = Resources.Load<Font>("Fonts/Meiryo");
        defaultLocalizationNodes[(int)LANGUAGE_CODE.S_CN].font = (Font)Resources.Load("Font/Meiryo");
        defaultLocalizationNodes[(int)LANGUAGE_CODE.T_CN].font = (Font)Resources.Load("Font/Meiryo");
        // 현재 언어 고르기
        // 처음 접속할 경우 접속언어체크를 해서 해당 언어로 지정을 해준다
        if ( Util.ES2Exists("../language_data", "curLanguage") == false)
        {
            // On the first run the device language is mapped onto a supported code and saved
            // through SetCurLanguage; any unsupported language becomes EN.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    SetCurLanguage(LANGUAGE_CODE.KR);
                    break;
                case SystemLanguage.Japanese:
                    SetCurLanguage(LANGUAGE_CODE.JP);
                    break;
                    case SystemLanguage.ChineseSimplified:
                    SetCurLanguage(LANGUAGE_CODE.S_CN);
                    break;
                case SystemLanguage.ChineseTraditional:
                    SetCurLanguage(LANGUAGE_CODE.T_CN);
                    break;
                default:
                    SetCurLanguage(LANGUAGE_CODE.EN);
                    break;
            }
        }
        else
        {
            // The stored int is cast straight back to the enum.
            int curLang = Util.ES2Load<int>("../language_data", "curLanguage");
            curLanguage = (LANGUAGE_CODE)curLang;
        }

        // Set last, so an exception while loading leaves isLoaded false and the next GetLocalText
        // tries again.
        isLoaded = true;
    }

	public void OnEnable() {
        // The text is set before resizing because ReSizeFromRect measures the preferred width of
        // the new text.
        SetLocalizationText();
        ReSizeFromRect();
    }

    private void ReSizeFromRect()
    {
        if (isResize == false)
        {
            return;
        }

        Text text = gameObject.GetComponent<Text>();
        RectTransform rtr = gameObject.GetComponent<RectTransform>();
        if (rtr == null)
        {
            return;
        }

        // Lets the text grow vertically instead of being clipped, so only the width needs
        // correcting below.
        text.verticalOverflow = VerticalWrapMode.Overflow;

        float preWidth = text.preferredWidth;
        float size = rtr.rect.size.x;
        float preHeight = text.preferredHeight;
        float sizeY = rtr.rect.size.y;

        if (initScaleX == 0f)
        {
            initScaleX = rtr.localScale.x;
        }
        if (initScaleY == 0f)
        {
            initScaleY = rtr.localScale.y;
        }

        // Only the horizontal scale shrinks to fit: a 200-wide rect holding text with a preferred
        // width of 250 and initScaleX 1 gets x scale 0.8. Text that already fits keeps its current
        // scale.
        if (size < preWidth)
        {
            float ratio = size / preWidth;

            rtr.localScale = new Vector3(initScaleX * ratio, rtr.localScale.y, rtr.localScale.z);
        }
    }

    // 본격적인 Localization 작업 (선택된 언어에 맞는 폰트 설정, 동일태그의 문구 출력)
    private void SetLocalizationText()
    {
        Text text = gameObject.GetComponent<Text>();
        if (strKey == null || text == null)
        {
            return;
        }
        
        if (strKey.CompareTo(string.Empty) != 0)
        {
            // Goes through GetLocalText, which loads the table on first use.
            text.text = GetLocalText( strKey );
            
        }

        if (text != null)
        {
            int curLang = (int)GetCurLanguage();
            int i = 0;

            ///////////////////
            // 개별설정
            if (specialConfig != null)
            {
                // i is declared outside the loop so that, once the loop finishes, i == Length
                // shows that no entry matched.
                for (; i < specialConfig.Length; ++i)
                {
                    if ((int)specialConfig[i].codeLanguage == curLang)
                    {
                        // Font order: the override's own font, then the language's default node
                        // font, then defaultFont.
                        if (specialConfig[i].font != null)
                        {
                            text.font = specialConfig[i].font;
                        }
                        else
                        {
                            if (defaultLocalizationNodes[curLang].font != null)
                            {
                                text.font = defaultLocalizationNodes[curLang].font;
                            }
                            else
                            {
                                text.font = defaultFont;
                            }
                        }

                        if (specialConfig[i].fontSize > 0)
                        {
                            text.fontSize = specialConfig[i].fontSize;
                        }
                        // The size factor multiplies after any fixed size, e.g. fontSize 40 with
                        // 0.9 gives 36; the override's factor takes precedence, and the default
                        // factor applies only when the override has none.
                        if (specialConfig[i].fontSizeRevise > 0)
                        {
                            text.fontSize = (int)(text.fontSize * specialConfig[i].fontSizeRevise);
                        }
                        else if(defaultLocalizationNodes[curLang].fontSizeRevise > 0 )
                        {
                            text.fontSize = (int)(text.fontSize * defaultLocalizationNodes[curLang].fontSizeRevise);
                        }

                        break;
                    }
                }



                // 디폴트 설정
                if (i == specialConfig.Length)
                {
                    // Reached only when no override matches the current language, including an
                    // empty specialConfig; uses the same fallback as the branch for a null
                    // specialConfig.
                    if (defaultLocalizationNodes[curLang].font != null)
                    {
                        text.font = defaultLocalizationNodes[curLang].font;
                    }
                    else
                    {
                        text.font = defaultFont;
                    }

                    if (defaultLocalizationNodes[curLang].fontSizeRevise > 0)
                    {
                        text.fontSize = (int)(text.fontSize * defaultLocalizationNodes[curLang].fontSizeRevise);
                    }
                }
            }
            else
            {
                // No overrides: the language's default font, or defaultFont, then the default size
                // factor.
                if (defaultLocalizationNodes[curLang].font != null)
                {
                    text.font = defaultLocalizationNodes[curLang].font;
                }
                else
                {
                    text.font = defaultFont;
                }
					
                if (defaultLocalizationNodes[curLang].fontSizeRevise > 0)
                {
                    text.fontSize = (int)(text.fontSize * defaultLocalizationNodes[curLang].fontSizeRevise);
                }
            }
        }
    }
    
}
