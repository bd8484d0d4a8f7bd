/*
 * Language picker popup. Each time it opens it rebuilds one button per language code 0 through 4
 * from a hidden template and marks the current language. Buttons report picks through
 * ChoiceLanguage. On close the pick is applied only if it differs from the language that was
 * current at opening, and the title or stage map scene is reloaded so the new text shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSettingPanel : CommonPopupPanel {
    public ScrollRect scrollRect;
    public GameObject prefLanguageBtn;
    [HideInInspector]
    public LanguageButtonObject curLanguageBtn;

    TextLocalization.LANGUAGE_CODE origin_language;
    TextLocalization.LANGUAGE_CODE selected_language;
    
    void Awake()
    {
        // The template stays hidden; only the clones made in Init are activated.
        prefLanguageBtn.SetActive(false);
    }

    public override void OpenPopup( object param1 = null )
    {
        // Setting isDontDestroy keeps PopupAnimator from destroying this panel when its state
        // exits, so it can be opened again.
        this.isDontDestroy = true;
        this.param = param1;
        if( this.anim == null ) {
            this.anim = this.GetComponent<Animator>();
        }
        this.isActive = true;
        gameObject.SetActive( true );

        Init();
    }

    void Init()
    {
        origin_language = TextLocalization.GetCurLanguage();
        // 자식 개체 제거
        for (int i = this.scrollRect.content.childCount - 1; i >= 0 ; i--)
        {
            // Walking from the last index keeps the remaining indices valid while DestroyImmediate
            // removes each child at once.
            DestroyImmediate(this.scrollRect.content.GetChild(i).gameObject);
        }

        // The bound of 4 fixes the list at five codes, each cast straight from the loop index.
        for (int i = 0; i <= 4; i++)
        {
            GameObject btn = Instantiate(prefLanguageBtn);
            btn.SetActive(true);
            btn.transform.SetParent(this.scrollRect.content);
            btn.transform.localScale = prefLanguageBtn.transform.localScale;

            bool isOn = i == (int)TextLocalization.GetCurLanguage();
            btn.GetComponent<LanguageButtonObject>().SetButton(this, (TextLocalization.LANGUAGE_CODE)i, isOn);
        }
    }

    public void ChoiceLanguage( TextLocalization.LANGUAGE_CODE lang )  {
        selected_language = lang;
    }
    
    
    /// <summary>
    /// 팝업을 닫는다.
    /// </summary>
    public override void ClosePopup() {
        
        if(origin_language != selected_language) {
            TextLocalization.SetCurLanguage(selected_language);
            
            // Other scenes take the new language without a reload.
            switch (GameSceneManager.GetCurrentScene())
            {
                case GameSceneManager.TYPE.TITLE : GameSceneManager.LoadScene(GameSceneManager.TYPE.TITLE); break;
                case GameSceneManager.TYPE.STAGE_MAP : GameSceneManager.LoadScene(GameSceneManager.TYPE.STAGE_MAP); break;
            }
        }
        // Passes false to base.ClosePopup, which matches the isDontDestroy setting made on
        // opening.
        base.ClosePopup( false );
    }
}
