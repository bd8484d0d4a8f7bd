/*
 * Draws one row of the ad reward list: its number, reward icon and amount, plus a background and
 * check mark for its state. The owning popup calls Init and then SetType on each row. Clicking the
 * current row closes the popup and starts an ad through the bottom bar. Clicking a later row only
 * shows a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsRewardInfo : MonoBehaviour
{
    public Text orderText;
    public Image rewardImage;
    public Text rewardText;
    public Sprite fishSprite;
    public Sprite iceSprite;
    public GameObject checkImg;
    public Sprite sprAlready;
    public Sprite sprYet;
    public Sprite sprCurrent;
    public Image BG;
    public BottomButton btm;

    public AdsRewardInfoPopup popup;
    /// <summary>
    /// The popup sets this through SetType right after Init for each row it builds, so the starting
    /// value does not last.
    /// </summary>
    public TYPE type = TYPE.CURRENT;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init(AdsReward reward)
    {
        orderText.text = "No." + reward.order;
        // Only FISH and ICE choose a sprite; any other item type leaves the image's current sprite
        // in place.
        if (reward.itemType == DataType.Item.FISH)
            rewardImage.sprite = fishSprite;
        else if (reward.itemType == DataType.Item.ICE)
            rewardImage.sprite = iceSprite;

        rewardText.text = "X" + reward.itemValue;

        // Hidden here; SetType decides whether a collected row shows the check.
        checkImg.SetActive(false);
    }

    public void SetType(TYPE _type)
    {
        type = _type;
        // Each state sets both the check mark and the background, so calling SetType again fully
        // replaces the previous look.
        switch(type)
        {
        case TYPE.ALREADY:
            checkImg.SetActive(true);
            BG.sprite = sprAlready;
            break;
        case TYPE.CURRENT:
            checkImg.SetActive(false);
            BG.sprite = sprCurrent;
            break;
        case TYPE.YET:
            checkImg.SetActive(false);
            BG.sprite = sprYet;
            break;
        }
    }

    public void OnButtonClick()
    {
        switch(type)
        {
        case TYPE.ALREADY:
            // do nothing.
            break;
        // The popup closes before the ad request. PlayAd itself checks ad availability and shows a
        // message when none is ready.
        case TYPE.CURRENT:
            popup.ClosePopup();
            btm.PlayAd();
            break;
        case TYPE.YET:
            // Rows past the current one only show a system message.
            GameManager.instance.LoadSystemPopup("아직 열리지 않은 선물입니다.");
            break;
        }
    }

    public enum TYPE
    {
        ALREADY, CURRENT, YET
    }
}
