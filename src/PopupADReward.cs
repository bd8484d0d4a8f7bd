/*
 * Reward popup. It scales its box in with iTween and shows an icon and an "x N" count. When OK is
 * pressed it scales the box out, and after 0.3 s applies the item to the user data, saves fish and
 * ice, refreshes the top bar and, if a title scene exists, the igloo, then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopupADReward : MonoBehaviour {

	private DataType.Item type;
	private int val;
	public Sprite[] sprIcons;
	public Image imgIcon;

	public Text numText;

	public GameObject box;


	void Start () {	
	}

	public void ShowPopup(DataType.Item rewardType, int val) {
		SetReward(rewardType, val);
		box.transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
		iTween.ScaleTo(box, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f, "easetype", "linear"));
	}

	public void SetReward(DataType.Item rewardType, int val){
		type = rewardType;
		this.val = val;
		if(rewardType == DataType.Item.FISH) {
			// FISH uses icon 0 and every other item type uses icon 1, so sprIcons needs at least
			// two entries.
			imgIcon.sprite = sprIcons[0];
		} else {
			imgIcon.sprite = sprIcons[1];
		}
		numText.text = "x " + val;
	}

	public void OnButtonOK() {
		iTween.ScaleTo(box, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.2f, "easetype", "linear"));
		StartCoroutine(_HidePopup());
	}

	IEnumerator _HidePopup() {
		// The 0.3 s wait is longer than the 0.2 s shrink, so the reward is applied once the box
		// has fully shrunk.
		yield return new WaitForSeconds(0.3f);
		DataManager.instance.userData.ApplyItem(type , val);
		DataManager.instance.userData.fish.Save();
		DataManager.instance.userData.ice.Save();
		ButtonInfo.instance.top.UpdateTopValueAll();

		if(TitleSceneManager.instance != null){
			TitleSceneManager.instance.iglu.UpdateContent();
		}
		
		gameObject.SetActive(false);
	}
}
