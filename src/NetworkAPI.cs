using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Game server facade. The server is reached at http://127.0.0.1:&lt;port&gt;, the port taken from
/// the GAME_SERVER_PORT environment variable; without it every request fails at once. Requests are
/// JSON POSTs sent with WWW, and their handlers run on the main thread from a coroutine.
/// </summary>
public class NetworkAPI : MonoBehaviour
{
	/// <summary>
	/// Same lazy pattern as CloudSaveManager: AddComponent runs Awake, which assigns _instance
	/// before the getter returns. The object survives scene loads, so a reply is not lost.
	/// </summary>
	public static NetworkAPI instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject _networkObj = new GameObject("NetworkAPI");
				_networkObj.AddComponent<NetworkAPI>();
			}

			return _instance;
		}
	}

	private static NetworkAPI _instance = null;

	public const string SERVER_PORT_SETTING = "GAME_SERVER_PORT";

	/// <summary>
	/// Seconds of real time a request may take before it counts as failed.
	/// </summary>
	public float timeout = 10.0f;

	/// <summary>
	/// Current UTC time in Unix milliseconds.
	/// </summary>
	public long serverTime
	{
		get
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			return;
		}

		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Asks the server for this account's cloud copy of the save. The handler gets (true, reply
	/// JSON) when the server answered, else (false, null).
	/// </summary>
	public void LoadData(Action<bool, string> completeHandler)
	{
		Request("load_data", completeHandler);
	}

	/// <summary>
	/// Asks the server for this account's mail list. Nothing in the game reads the mail yet, so
	/// the reply is only logged.
	/// </summary>
	public void GetMailList()
	{
		Request("get_mail_list", (isSuccess, resJson) =>
		{
			Debug.Log("GetMailList : " + isSuccess + " " + resJson);
		});
	}

	/// <summary>
	/// The server's base URL without a trailing "/", or null when no port is set.
	/// </summary>
	public static string GetServerUrl()
	{
		string port = Environment.GetEnvironmentVariable(SERVER_PORT_SETTING);
		int portNo;
		if (string.IsNullOrEmpty(port) || !int.TryParse(port.Trim(), out portNo) || portNo <= 0)
		{
			return null;
		}

		return "http://127.0.0.1:" + portNo;
	}

	/// <summary>
	/// POSTs {"account_id": ...} to server/query.
	/// </summary>
	private void Request(string query, Action<bool, string> completeHandler)
	{
		string serverUrl = GetServerUrl();
		if (serverUrl == null)
		{
			if (completeHandler != null)
			{
				completeHandler(false, null);
			}
			return;
		}

		string accountId = string.Empty;
		if (DataManager.instance.userData != null)
		{
			accountId = DataManager.instance.userData.account_id;
		}

		LitJson.JsonWriter writer = new LitJson.JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("account_id");
		writer.Write(accountId);
		writer.WriteObjectEnd();

		byte[] body = Encoding.UTF8.GetBytes(writer.TextWriter.ToString());

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";

		WWW www = new WWW(serverUrl + "/" + query, body, headers);
		StartCoroutine(WaitForRequest(www, completeHandler));
	}

	IEnumerator WaitForRequest(WWW www, Action<bool, string> completeHandler)
	{
		float timer = 0.0f;
		while (www.isDone == false)
		{
			if (timer > timeout)
			{
				break;
			}

			timer += Time.unscaledDeltaTime;
			yield return null;
		}

		bool isSuccess = www.isDone && string.IsNullOrEmpty(www.error);
		string text = isSuccess ? www.text : null;

		if (!isSuccess)
		{
			Debug.Log("NetworkAPI : " + www.url + " failed : " + (www.isDone ? www.error : "timeout"));
		}

		www.Dispose();

		if (completeHandler != null)
		{
			completeHandler(isSuccess, text);
		}
	}
}
