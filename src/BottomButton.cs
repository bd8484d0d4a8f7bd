/*
 * Drives the bottom button bar. It shows either the back button or the title-only buttons
 * depending on the scene, and keeps the ad box in step with the ad manager. A coroutine polls
 * about every 0.9 seconds and shows either a ready state with the next reward or the remaining
 * cooldown. PlayAd hooks the reward and failure callbacks before asking the ad manager to play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class BottomButton : UIButton
{
	public GameObject backBtn;
	public GameObject[] justTitleBtns = null;
	public GameOptionSetting optionSetting;

    public Image adRemainGauge;
    public Text adRemainTime;

    public Text adPlayNumber;
    public GameObject adPlayNumberPanel;
    public Image adBox;
    public Sprite[] sprAdBox;
    public Text adRewardNum;

    private void Awake()
    {
        
    }

    private void Update()
    {
    }

    public override void Init(bool _isOn, GameSceneManager.TYPE scene = GameSceneManager.TYPE.NONE)
	{
		// The base class always receives NONE; the scene argument is used only for the title check
		// below.
		base.Init(_isOn,GameSceneManager.TYPE.NONE);
		if(scene == GameSceneManager.TYPE.TITLE)
		{
			backBtn.SetActive(false);
			optionSetting.Init();
			// The title screen hides the back button and shows the title-only buttons; every other
			// scene does the reverse.
			if ( justTitleBtns != null ) foreach ( GameObject obj in justTitleBtns ) obj.SetActive ( true );
    }
		else
		{
			backBtn.SetActive(true);
			if ( justTitleBtns != null ) foreach ( GameObject obj in justTitleBtns ) obj.SetActive ( false );
    }
  }

    private System.Collections.IEnumerator _UpdateAds()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.9f);

            if (AdsManager.instance.isAdPlayAvailable)
            {
                // show play button.
                if (!adPlayNumberPanel.activeSelf)
                {
                    adRemainGauge.fillAmount = 1.0f;
                    adRemainTime.text = "Ready!";

                    adPlayNumber.text = "N";
                    adPlayNumberPanel.SetActive(true);

                    // The reward at the current ad count is the one the next ad grants. Sprite 0
                    // is used for fish and sprite 1 for any other type.
                    AdsReward reward = AdsManager.instance.adsRewardData[AdsManager.instance.adCurrent];
                    adBox.sprite = sprAdBox[reward.itemType == DataType.Item.FISH ? 0 : 1];

                    adRewardNum.text = "x" + reward.itemValue;
                }
            }
            else
            {
                // show ad timer.
                adRemainGauge.fillAmount = AdsManager.instance.remainTimePercent;
                adRemainTime.text = AdsManager.instance.remainTime;

                adPlayNumberPanel.SetActive(false);
                // Sprite 2 is the waiting box, and the reward amount stays cleared while the timer
                // runs.
                adBox.sprite = sprAdBox[2];
                adRewardNum.text = string.Empty;
            }
        }
    }

    public void OnEnable()
    {
        // Deactivating the GameObject stops its coroutines, so each enable starts a fresh polling
        // loop.
        StartCoroutine(_UpdateAds());
    }

    public void PlayAd()
    {
        // When no ad is ready, only a localized message shows and no handlers are added.
        if(!AdsManager.instance.isAdPlayAvailable)
        {
            GameManager.instance.LoadSystemPopup(TextLocalization.GetLocalText("NO_ADS"));
            return;
        }

        // AdsManager drops both handlers once the ad reports its reward or failure, so each play
        // adds them anew.
        AdsManager.instance.onPlayAdRewarded += OnPlayAdRewarded;
        AdsManager.instance.onPlayAdFailed += OnPlayAdFailed;
        AdsManager.instance.PlayAd();
    }

    public void OnPlayAdRewarded(DataType.Item type, int value)
    {
        // Shows the reward popup with the item type and amount that the ad manager reports.
        ButtonInfo.instance.popupAdReward.ShowPopup(type, value);
    }

    public void OnPlayAdFailed(string error)
    {
        GameManager.instance.LoadSystemPopup("Play Ad Failed!");
    }
}
