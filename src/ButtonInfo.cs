using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// The HUD that stays over the menus: the top bar (goods), the bottom buttons (back, shops, ad
/// reward, settings), a toast line and the ad reward popup. It is made once in the loading scene
/// and kept across scenes; a copy made by a later visit to the loading scene removes itself. On
/// every scene load it shows the bars on the title and the stage map and hides them elsewhere.
/// </summary>
public class ButtonInfo : MonoBehaviour
{
	private static ButtonInfo _instance = null;
	public static ButtonInfo instance
	{
		get { return _instance; }
	}

	public TopBar top;
	public BottomButton bottom;
	public PopupADReward popupAdReward;

	public GameObject prefShopPanel;
	public GameObject prefShopIgloo;
	public GameObject prefNoticePanel;

	/// <summary>
	/// Bottom buttons that shrink away while the title is left idle.
	/// </summary>
	public GameObject[] fadeButtons = new GameObject[0];

	public GameObject toast;
	public Text toastText;

	private Coroutine toastCoroutine = null;

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
		DontDestroyOnLoad(gameObject);

		SceneManager.sceneLoaded += OnSceneLoaded;

		if (toast != null)
		{
			toast.SetActive(false);
		}

		SetScene(GameSceneManager.GetCurrentScene());
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			_instance = null;
		}
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		SetScene(GameSceneManager.GetCurrentScene());
	}

	/// <summary>
	/// Only the title and the stage map show the bars; buttons shrunk on an idle title come back at
	/// full size.
	/// </summary>
	private void SetScene(GameSceneManager.TYPE scene)
	{
		bool isOn = (scene == GameSceneManager.TYPE.TITLE || scene == GameSceneManager.TYPE.STAGE_MAP);

		for (int i = 0; i < fadeButtons.Length; i++)
		{
			iTween.Stop(fadeButtons[i]);
			fadeButtons[i].transform.localScale = Vector3.one;
		}

		top.Init(isOn, scene);
		bottom.Init(isOn, scene);
	}

	#region Shop
	/// <summary>
	/// Fish are sold in the shop itself, so this is the shop.
	/// </summary>
	public void OpenGoodsShop()
	{
		OpenShop();
	}

	/// <summary>
	/// Opens the shop popup, unless it is already open.
	/// </summary>
	public void OpenShop()
	{
		if (ShopPanel.instance != null && ShopPanel.isOpened)
		{
			return;
		}

		GameObject popup = PopupUtil.LoadPopup(prefShopPanel);
		Util.SetTopCanvas(popup);
	}

	/// <summary>
	/// Opens the igloo skin shop popup, unless it is already open.
	/// </summary>
	public void OpenIglooShop()
	{
		if (ShopIgloo.instance != null && ShopIgloo.isOpened)
		{
			return;
		}

		GameObject popup = PopupUtil.LoadPopup(prefShopIgloo);
		Util.SetTopCanvas(popup);
	}
	#endregion

	#region Buttons
	public void FadeOutButtons()
	{
		for (int i = 0; i < fadeButtons.Length; i++)
		{
			iTween.ScaleTo(fadeButtons[i], iTween.Hash("scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.2f, "easetype", iTween.EaseType.linear));
		}
	}

	public void FadeInButtons()
	{
		for (int i = 0; i < fadeButtons.Length; i++)
		{
			// Stops a shrink still in progress so the two scale tweens do not fight.
			iTween.Stop(fadeButtons[i]);
			iTween.ScaleTo(fadeButtons[i], iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
		}
	}

	/// <summary>
	/// Back button of the bottom bar (hidden on the title): returns to the title.
	/// </summary>
	public void OnBtnSelect_Back()
	{
		GameSceneManager.LoadScene(GameSceneManager.TYPE.TITLE);
	}
	#endregion

	#region Message
	/// <summary>
	/// Shows the message on the toast line for the given seconds (real time, so a paused game
	/// still clears it); a new toast replaces the one showing.
	/// </summary>
	public void CreateToast(string _msg, float _time)
	{
		toastText.font = TextLocalization.GetFont();
		toastText.text = _msg;
		toast.SetActive(true);

		if (toastCoroutine != null)
		{
			StopCoroutine(toastCoroutine);
		}
		toastCoroutine = StartCoroutine(HideToast(_time));
	}

	private IEnumerator HideToast(float _time)
	{
		yield return new WaitForSecondsRealtime(_time);

		toast.SetActive(false);
		toastCoroutine = null;
	}

	/// <summary>
	/// Opens the notice popup for one notice. Returns false when it could not be opened (no popup
	/// canvas in this scene).
	/// </summary>
	public bool LoadNotice(HttpData_NoticeData data, bool forceOpen)
	{
		GameObject popup = PopupUtil.LoadPopup(prefNoticePanel);
		if (popup == null)
		{
			return false;
		}

		// Set before the open animation ends, which is when the panel loads its content.
		popup.GetComponent<NoticePanel>().SetData(data, forceOpen);
		Util.SetTopCanvas(popup);
		return true;
	}
	#endregion
}
