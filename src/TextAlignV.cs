using UnityEngine;
using UnityEngine.UI;

public class TextAlignV : MonoBehaviour {

    public bool notBestFit;   // BestFit 적용 하지않기
    public int fontSizeJP;    // 일본어 폰트 사이즈는 달라야 함
    public bool notAlignJP;   // 정렬 빼기
    public bool oneLineAlignJP;  // 1줄일 경우 정렬시키지 않는다.
    
    // Use this for initialization
    void Start () {
        Text text = gameObject.GetComponent<Text>();

        
		// 일본어일 경우 정렬이 아래쪽으로 된다.
        if (TextLocalization.GetCurLanguage() == TextLocalization.LANGUAGE_CODE.JP)
        {
            if (oneLineAlignJP)
            {
                // A preferred height under two font sizes counts as one line, and then the
                // left-middle alignment is skipped.
                RectTransform rtr = gameObject.GetComponent<RectTransform>();
                float height = text.preferredHeight;
                // For example fontSize 30 treats heights under 60 as one line.
                if (height < (text.fontSize * 2.0)) 
                {
                    notAlignJP = true;
                }
            }

			if (notAlignJP == false) {
				text.alignment = TextAnchor.MiddleLeft;
			}
 
            if( notBestFit )
            {
                text.resizeTextForBestFit = false;
            }
            // Applied after best fit is turned off; with best fit still on, the font size may be
            // overridden.
            if( fontSizeJP > 0 )
            {
                text.fontSize = fontSizeJP;
            }
        }
    }
}
