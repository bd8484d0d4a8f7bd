/*
 * Scrolls the bonus stage camera upward at a set speed. Awake takes the speed from loaded header
 * data. Start links this manager into PlayManager and detaches the camera from its follow
 * behaviour. StartGame then begins a per-frame coroutine that moves the camera until SetStop
 * pauses it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BonusGameManager : CommonSceneManager
{
	protected static BonusGameManager _instance = null;
	public static BonusGameManager instance
	{
		get 
		{
			return _instance;
		}
	}

	private GameObject movingCamera = null;

	public Slider speedControlSlider = null;
	public Text speedControlSliderText = null;

	public float speed = 2.6f;
	bool isStop = false;

	void Awake()
	{
		_instance = this;

		if(Global.instance.loadedHeaderData != null)
		{
			speed = Global.instance.loadedHeaderData.scrollSpeed;
		}
		else
		{
			speed = 2.6f;
		}
	}

	// Use this for initialization
	void Start () 
	{
		LinkPlayManager();
		
		movingCamera = PlayManager.instance.zimmyZip;
		movingCamera.GetComponent<CameraWork>().isUnfollow = true;
	}

	public void StartGame()
	{
		StartCoroutine(CameraMover());
	}

	public void LinkPlayManager()
	{
		PlayManager.instance.bonusGameManager = this;
	}

	public void OnSpeedControlSliderUpdate(float value)
	{
		speed = value;
		speedControlSliderText.text = value.ToString("0.0");

		// Slider changes are saved under "BossTurtleSpeed", but Awake reads its starting speed
		// from header data, not from this key.
		PlayerPrefs.SetFloat("BossTurtleSpeed", speed);
	}

	public bool IsStop()
	{
		return isStop;
	}

	public void SetStop(bool _isStop)
	{
		isStop = _isStop;
	}

	IEnumerator CameraMover()
	{
		while(true)
		{
			if(IsStop() == false)
			{
				// Scaled by frame time: at speed 2.6 the camera rises 2.6 units per second at any
				// frame rate.
				movingCamera.transform.Translate(0, Time.deltaTime * speed, 0);
			}
			yield return null;
		}
	}
	
	public void CameraReverse()
	{
		// Moves the camera back to the hero's height over 0.7 seconds, and x and z become 0.
		Vector3 pos = new Vector3(0, PlayManager.instance.hero.transform.position.y, 0);

		iTween.MoveTo
		(
			movingCamera, 
			iTween.Hash
			(
				"position", pos, 
				"time", 0.7f,
				"easetype", "easeOutQuart"
			)
		);
	}
}
