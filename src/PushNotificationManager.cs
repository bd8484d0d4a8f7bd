/*
 * Keeps a single push notification component alive across scene loads and creates its GameObject
 * on first access.
 */
using UnityEngine;

public class PushNotificationManager : MonoBehaviour {

	private static PushNotificationManager _instance = null;
	public static PushNotificationManager instance
	{
		get 
		{
			if ( _instance == null ) 
			{
				GameObject obj = new GameObject("PushNotificationManager");
				// AddComponent runs Awake at once, which sets _instance before the getter returns
				// it.
				obj.AddComponent<PushNotificationManager>();
			}
			return _instance;
		}
	}

	public bool isInit = false;

	void Awake()
	{
		DontDestroyOnLoad(this);
		_instance = this;
	}

	public void Init()
	{
	}


	private void SetGroup(string group, int userData)
	{
	}
	
	private void SetGroup(string group, string userData)
	{
	}
	
	public void OnApplicationPause(bool pause)
	{
	}

	public void SetEnable(bool enable)
	{
	}
}
