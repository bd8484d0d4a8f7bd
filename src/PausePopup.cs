/*
 * The pause popup builds on the in-game controller's exit and retry handlers with its own open and
 * close behaviour. Awake hides the panel, and Start picks Korean button sprites when the current
 * language is KR. Opening initializes the option settings and shows the panel. Closing releases
 * the settings, shows the on-screen joystick only in JOYSTICK tilt mode and triggers the panel's
 * Close animation. PopupOpenComplete and PopupCloseComplete forward to the completion handlers,
 * and restart reloads the current scene, checking the start condition first in story mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePopup : IngameController
{
	// Public ----------------------------------------------
	public GameObject panel = null;
	public GameOptionSetting optionSetting = null;
	
	// Default --------------------------------------------
    public Image[] imgBtn;
    public Sprite[] sprBtn;
    public Sprite[] sprBtnKR;

	void Awake()
    {
        panel.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        if (TextLocalization.GetCurLanguage() == TextLocalization.LANGUAGE_CODE.KR)
        {
            // imgBtn indexes into the sprite arrays, so each array must be at least as long as
            // imgBtn.
            for (int i = 0; i < imgBtn.Length; ++i)
            {
                imgBtn[i].sprite = sprBtnKR[i];
            }
        }
        else
        {
            for (int i = 0; i < imgBtn.Length; ++i)
            {
                imgBtn[i].sprite = sprBtn[i];
            }
        }
    }
	
	/// <summary>
	/// 팝업을 연다.
	/// </summary>
    public override void OpenPopup(object param1 = null)
	{
		isActive = true;
		optionSetting.Init();
		panel.SetActive(true);
    }

	/// <summary>
	/// 팝업을 종료.
	/// </summary>
    public override void ClosePopup()
	{
		optionSetting.DeInit();

        // The joystick's visibility is set from the tilt mode in effect when the popup closes.
        if(GameManager.instance.options.tiltMode == GameOptions.TILT_MODE.JOYSTICK)
        {
            PlayManager.instance.joyStick.SetActive(true);
        }
        else
        {
            PlayManager.instance.joyStick.SetActive(false);
        }

        isActive = false;
        panel.GetComponent<Animator>().SetTrigger("Close");
    }

    /// <summary>
    /// The flag is ignored, and both overloads close the same way.
    /// </summary>
    public override void ClosePopup(bool isDestroy)
    {
        ClosePopup();
    }

    public override void OpenComplete()
    {
        // Shows the stage-skip ad popup for an uncleared stage when the retry count is a positive
        // multiple of 999999 plus the current field number; for example, field 1 needs a retry
        // count of 1000000.
        if (Global.instance.curStageRecordData != null &&
            Global.instance.curStageRecordData.isClear == false &&
            Global.instance.curStageRecordData.retryCount > 0 &&
            Global.instance.curStageRecordData.retryCount % (999999 + Global.instance.currentFieldNo) == 0)
        {
            var obj = PopupUtil.LoadPopup(ResourceTrey.ResourceTrey.Load<GameObject>("UI/Panel_AD_Stage_Skip"));
            Util.SetTopCanvas(obj);
        }
    }

	public override void CloseComplete()
	{
		base.CloseComplete();
	}

	public void PopupOpenComplete()
	{
		OpenComplete();
	}
	
	public void PopupCloseComplete()
	{
		CloseComplete();
	}

	public void OnBtnSelect_TiltReset()
	{
	}

	public void OnBtnSelect_ContinueGame()
	{
		ClosePopup(true);
	}

	public void OnBtnSelect_ReStart()
	{
        // Only story mode checks the start condition, and other modes reload directly.
        switch (GameManager.instance.gameMode)
        {
            case GameManager.GAME_MODE.STORY:

                if (StageMapManager.instance.CheckStartCondition(0) == false)
                {
                    return;
                }

                GameSceneManager.LoadScene(GameSceneManager.GetCurrentScene());
                return;

            default:
                break;
        }

        GameSceneManager.LoadScene(GameSceneManager.GetCurrentScene());
	}

}
