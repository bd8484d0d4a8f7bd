using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a stage in the play scene: loads the map the stage map or title chose, puts the hero on the
/// start floe, counts 3-2-1, runs the timer, keeps the score and fish counters, and on a clear or a
/// fail saves what the stage earned and opens the end panel.
/// </summary>
public class PlayManager : MonoBehaviour
{
	private static PlayManager _instance = null;
	public static PlayManager instance { get { return _instance; } }
	public static bool instanceEnabled { get { return _instance != null; } }

	public enum STATE
	{
		READY,
		PLAY,
		GAME_OVER,
		STAGE_CLEAR
	}

	/// <summary>
	/// Keys of the start conditions a retry checks (StageMapManager.CheckStartCondition).
	/// </summary>
	public enum STATUS_KEY
	{
		heart
	}

	public HeroLoader heroLoader;
	public MapManager mapManager;
	/// <summary>
	/// The camera rig, with CameraWork.
	/// </summary>
	public GameObject zimmyZip;
	public GameObject joyStick;

	public GameObject prefClearPanel;
	public GameObject prefFailPanel;
	/// <summary>
	/// Seconds from the clear or the fail to the end panel (the Goal or Sink animation).
	/// </summary>
	public float endPanelDelay = 1.5f;

	public Text countText;
	public Text timeText;
	public Text scoreText;
	public Text fishText;
	public Image progressIndicator;

	[HideInInspector]
	public Hero hero;
	[HideInInspector]
	public GameObject curHero;
	[HideInInspector]
	public BonusGameManager bonusGameManager;
	[HideInInspector]
	public STAGE_KIND stageKind;

	[HideInInspector]
	public float heroStartPosY;
	[HideInInspector]
	public float relayGameDistance;
	public float maxHorizontalScope = 3.4f;
	public float maxHorizontalScopeTurtle = 3.0f;

	/// <summary>
	/// Skin number of the next goal flag in a relay; 0 is the default flag.
	/// </summary>
	public int goalNumber = 0;

	/// <summary>
	/// Seconds of the count shown before play goes on.
	/// </summary>
	public int countSeconds = 3;

	/// <summary>
	/// The acceleration the tilt is measured from (TiltController, TiltPointer).
	/// </summary>
	public Vector3 initAccel = Vector3.zero;

	[HideInInspector]
	public List<Octopus> octopuses = new List<Octopus>();
	[HideInInspector]
	public List<StarFish> starFishs = new List<StarFish>();

	private STATE gameStatus = STATE.READY;
	private float remainTime;
	private int gameScore;
	private int fishCount;
	private int bonusMarkCount;
	private int bonusFailedCount;
	private bool isIndicatorStop;

	private Coroutine countCoroutine = null;

	void Awake()
	{
		_instance = this;
		stageKind = Global.instance.curStage.stage_kind;
	}

	void Start()
	{
		// The record of the stage played; the title's play button leaves the last one in place.
		StageRecord records = DataManager.instance.userData.stageRecord;
		int key = Global.instance.curStage.stage_key;
		Global.instance.curStageRecordData = records.GetStageRecord(key) ?? records.SetStageRecord(key, new StageRecordData());

		bonusMarkCount = 0;
		mapManager.LoadMap(Global.instance.loadedBodyData, false);

		hero = heroLoader.loadedHero.GetComponent<Hero>();
		curHero = hero.gameObject;
		hero.LoadHeroData();
		hero.MoveToIcebergCenter(mapManager.GetStartFootHold());
		heroStartPosY = hero.transform.position.y;

		joyStick.SetActive(GameManager.instance.options.tiltMode == GameOptions.TILT_MODE.JOYSTICK);
		InitAccel();

		remainTime = Define.defaultTIme;
		gameScore = 0;
		fishCount = 0;
		UpdateHud();

		CountGame();
	}

	void Update()
	{
		if (gameStatus != STATE.PLAY || isIndicatorStop)
		{
			return;
		}

		remainTime -= Time.deltaTime;
		if (remainTime <= 0f)
		{
			remainTime = 0f;
			hero.Die(Hero.DIE_TYPE.TIME_OVER);
		}

		UpdateHud();
	}

	private void UpdateHud()
	{
		if (timeText != null)
		{
			timeText.text = Mathf.CeilToInt(remainTime).ToString();
		}
		if (scoreText != null)
		{
			scoreText.text = gameScore.ToString();
		}
		if (fishText != null)
		{
			fishText.text = fishCount.ToString();
		}
		if (progressIndicator != null && hero != null && mapManager.mapLoader.mapLength > 0)
		{
			progressIndicator.fillAmount = Mathf.Clamp01((hero.transform.position.y - heroStartPosY) / mapManager.mapLoader.mapLength);
		}
	}

	/// <summary>
	/// Takes the device's current tilt as the neutral one, folded as TiltController folds it when
	/// the screen faces down.
	/// </summary>
	public void InitAccel()
	{
		Vector3 accel = Input.acceleration;
		if (accel.z > 0)
		{
			accel.y = -accel.y - 2f;
		}
		initAccel = accel;
	}

	/// <summary>
	/// Counts down in real time (the game may be paused with timeScale 0), then lifts the pause and
	/// marks the game as playing. The first count starts the hero; later ones only resume.
	/// </summary>
	public void CountGame()
	{
		if (countCoroutine != null)
		{
			StopCoroutine(countCoroutine);
		}
		countCoroutine = StartCoroutine(CountDown());
	}

	IEnumerator CountDown()
	{
		for (int i = countSeconds; i > 0; i--)
		{
			SetCountText(i.ToString());
			yield return new WaitForSecondsRealtime(1.0f);
		}
		SetCountText(string.Empty);

		countCoroutine = null;
		GameManager.instance.UnsetPause();
		GameManager.instance.isPlaying = true;

		if (gameStatus == STATE.READY)
		{
			SetGameStatus(STATE.PLAY);
			if (bonusGameManager != null)
			{
				bonusGameManager.StartGame();
			}
			hero.GoHero();
		}
	}

	private void SetCountText(string text)
	{
		if (countText != null)
		{
			countText.text = text;
		}
	}

	/// <summary>
	/// Goes on in the same scene with the next stretch of a relay: the old goal becomes the start,
	/// the next map is loaded above it and the hero starts again after the count.
	/// </summary>
	public void RelayStartGame()
	{
		// The next stretch replaces the end panel the clear was about to open.
		StopAllCoroutines();
		relayGameDistance = mapManager.mapLoader.mapLength;
		goalNumber++;
		hero.ClearCurrentObject();
		bonusMarkCount = 0;
		mapManager.LoadMap(Global.instance.loadedBodyData, true);
		hero.Init(true);
		gameStatus = STATE.READY;
		CountGame();
	}

	public STATE GetGameStatus()
	{
		return gameStatus;
	}

	/// <summary>
	/// PLAY runs the timer again (a revive). A clear saves the record, the fish and the next stage;
	/// a fail counts a try. Both end play and open their end panel after endPanelDelay.
	/// </summary>
	public void SetGameStatus(STATE status)
	{
		gameStatus = status;

		switch (status)
		{
			case STATE.STAGE_CLEAR:
				GameManager.instance.isPlaying = false;
				SaveClearData();
				StartCoroutine(OpenEndPanel(prefClearPanel));
				break;
			case STATE.GAME_OVER:
				GameManager.instance.isPlaying = false;
				if (Global.instance.curStageRecordData != null)
				{
					Global.instance.curStageRecordData.retryCount++;
				}
				StartCoroutine(OpenEndPanel(prefFailPanel));
				break;
		}
	}

	IEnumerator OpenEndPanel(GameObject prefPanel)
	{
		yield return new WaitForSeconds(endPanelDelay);
		PopupUtil.LoadPopup(prefPanel);
	}

	/// <summary>
	/// The score of a clear: the bonus points, each fish and each whole second left.
	/// </summary>
	private int GetTotalScore()
	{
		return gameScore + fishCount * Define.fishScore + (int)remainTime * Define.remainTimeScore;
	}

	/// <summary>
	/// Keeps the best score and fish count in the stage record, marks it cleared, gives the ice once
	/// when no bonus zone was missed, adds the fish to the wallet and opens the next stage.
	/// </summary>
	private void SaveClearData()
	{
		gameScore = GetTotalScore();
		UpdateHud();

		UserData userData = DataManager.instance.userData;
		StageRecordData record = Global.instance.curStageRecordData;
		record.score = Mathf.Max(record.score, gameScore);
		record.totalFish = Mathf.Max(record.totalFish, fishCount);
		record.isClear = true;
		if (bonusFailedCount == 0 && record.isGotIce == false)
		{
			record.isGotIce = true;
			userData.ice.AddAmount(StageRecordData.getIceNumber);
		}

		userData.fish.AddAmount(fishCount);

		// Raises cleared_stage_no, opens the next stage and saves the records.
		StageMapManager.instance.SetStageClearData();
	}

	/// <summary>
	/// The hero jumped once: each starfish rises or sinks and each octopus shoots its ink.
	/// </summary>
	public void OnTrampleHero()
	{
		foreach (StarFish starFish in starFishs.ToArray())
		{
			starFish.OnTrampleHero();
		}
		foreach (Octopus octopus in octopuses.ToArray())
		{
			// A trampled octopus stays listed until it has sunk; it shoots no more.
			if (octopus.state != Octopus.STATE.SINK)
			{
				octopus.ShotInk();
			}
		}
	}

	/// <summary>
	/// Freezes the timer and the progress indicator while the hero is dead or has cleared.
	/// </summary>
	public void StopIndicator()
	{
		isIndicatorStop = true;
	}

	public void ResumeIndicator()
	{
		isIndicatorStop = false;
	}

	/// <summary>
	/// Starts the missed-zone count of a map; the zones themselves were counted as they loaded.
	/// </summary>
	public void InitBonusCount()
	{
		bonusFailedCount = 0;
	}

	public void AddBonusMarkCount()
	{
		bonusMarkCount++;
	}

	public void AddBonusFailedCount()
	{
		bonusFailedCount++;
	}

	public void AddGameScore(int score)
	{
		gameScore += score;
		UpdateHud();
	}

	public void AddFishCount()
	{
		fishCount++;
		UpdateHud();
	}
}
