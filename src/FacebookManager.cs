using UnityEngine;

/// <summary>
/// The game's Facebook side: the popup that invites the player to the game's fan page
/// (Define.fanPageUrl). Created on first use and kept across scenes.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	private static FacebookManager _instance = null;
	public static FacebookManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("FacebookManager");
				obj.AddComponent<FacebookManager>();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Save key (Define.social_data_filename) set once the player has gone to the fan page.
	/// </summary>
	private const string FAN_PAGE_VISITED_KEY = "fan_page_visited";

	/// <summary>
	/// Static, so the invitation shows at most once per app run, not on every visit to the title.
	/// </summary>
	private static bool isNoticeShown = false;

	void Awake()
	{
		DontDestroyOnLoad(this);
		_instance = this;
	}

	/// <summary>
	/// Asks the player to visit the fan page; OK opens it. Not shown again once the player has
	/// visited it.
	/// </summary>
	public void ShowNoticePopup()
	{
		if (isNoticeShown)
		{
			return;
		}

		if (Util.ES2Load<bool>(Define.social_data_filename, FAN_PAGE_VISITED_KEY, false))
		{
			return;
		}

		isNoticeShown = true;

		string message = TextLocalization.GetLocalText("FACEBOOK_FAN_PAGE");
		if (string.IsNullOrEmpty(message))
		{
			message = "Visit our Facebook fan page for news and events!";
		}

		GameManager.instance.LoadYesOrNoPopup(null, message, GoFanPage, null);
	}

	private void GoFanPage()
	{
		Util.ES2Save<bool>(Define.social_data_filename, FAN_PAGE_VISITED_KEY, true);
		Application.OpenURL(Define.fanPageUrl);
	}
}
