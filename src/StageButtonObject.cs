using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage button on the stage map, on child 0 of each slot under Field.stageButtons, next to
/// its Button. Field.StageMapButtonSetting fills it in: without a record the stage is locked,
/// with a record it is open, and a cleared record also shows the fish and ice won. A press selects
/// the stage, which moves the hero cursor to cursorPosition; a second press opens its info popup.
/// </summary>
public class StageButtonObject : MonoBehaviour
{
	public Transform cursorPosition;	// 커서(펭귄)가 올라설 위치.

	public Text stageNoText;

	public GameObject lockObject;
	public GameObject openObject;
	public GameObject clearObject;

	public Text fishText;
	public GameObject iceObject;

	private StageData stageData = null;
	private StageRecordData stageRecord = null;

	private GameObject lastStageEffect = null;

	void Awake()
	{
		Button btn = GetComponent<Button>();
		if (btn != null)
		{
			// Removed first so a copy made by Instantiate does not answer a press twice.
			btn.onClick.RemoveListener(OnBtnSelect);
			btn.onClick.AddListener(OnBtnSelect);
		}
	}

	/// <summary>
	/// A locked stage: the number and the lock only, and the button cannot be pressed.
	/// </summary>
	public void SetButton(StageData _stageData)
	{
		SetButton(_stageData, null);
	}

	/// <summary>
	/// A null record means the stage is still locked. A record that is not cleared is the open
	/// stage; a cleared one shows its fish count and whether the ice was taken.
	/// </summary>
	public void SetButton(StageData _stageData, StageRecordData _stageRecord)
	{
		stageData = _stageData;
		stageRecord = _stageRecord;

		bool isLock = stageRecord == null;
		bool isClear = stageRecord != null && stageRecord.isClear;

		if (stageNoText != null)
		{
			stageNoText.text = GetStageName();
		}

		if (lockObject != null) lockObject.SetActive(isLock);
		if (openObject != null) openObject.SetActive(!isLock && !isClear);
		if (clearObject != null) clearObject.SetActive(isClear);

		if (fishText != null)
		{
			fishText.gameObject.SetActive(isClear);
			fishText.text = isClear ? stageRecord.totalFish.ToString() : string.Empty;
		}

		if (iceObject != null)
		{
			iceObject.SetActive(isClear && stageRecord.isGotIce);
		}

		Button btn = GetComponent<Button>();
		if (btn != null)
		{
			btn.interactable = !isLock;
		}

		// Only the newest open stage carries the effect, and Field adds it after SetButton.
		ClearLastStageEffect();
	}

	/// <summary>
	/// Marks the newest open stage with a copy of prefEffect placed on this button. A null prefab
	/// leaves the button unmarked.
	/// </summary>
	public void SetLastStageEffect(GameObject prefEffect)
	{
		ClearLastStageEffect();

		if (prefEffect == null)
		{
			return;
		}

		lastStageEffect = Instantiate(prefEffect) as GameObject;
		lastStageEffect.transform.SetParent(transform);
		lastStageEffect.transform.localPosition = Vector3.zero;
		lastStageEffect.transform.localScale = Vector3.one;
		lastStageEffect.SetActive(true);
	}

	private void ClearLastStageEffect()
	{
		if (lastStageEffect != null)
		{
			Destroy(lastStageEffect);
			lastStageEffect = null;
		}
	}

	/// <summary>
	/// 0 until SetButton has given the button a stage.
	/// </summary>
	public int GetStageKey()
	{
		if (stageData == null)
		{
			return 0;
		}

		return stageData.stage_key;
	}

	public StageData GetStageData()
	{
		return stageData;
	}

	/// <summary>
	/// Null for a locked stage.
	/// </summary>
	public StageRecordData GetStageRecord()
	{
		return stageRecord;
	}

	private string GetStageName()
	{
		if (stageData == null)
		{
			return string.Empty;
		}

		if (string.IsNullOrEmpty(stageData.stage_name))
		{
			return stageData.stage_key.ToString();
		}

		return stageData.stage_name;
	}

	/// <summary>
	/// Selects this stage on the map; a press on the stage already selected opens its info popup.
	/// A locked stage, or a press while the screen is locked (the cursor is still jumping), does
	/// nothing.
	/// </summary>
	public void OnBtnSelect()
	{
		if (stageData == null || stageRecord == null)
		{
			return;
		}

		if (GameManager.instance.IsScreenLocked())
		{
			return;
		}

		if (StageMapManager.selectedStageButton == this)
		{
			StageMapManager.instance.sceneManager.OnBtnSelect_Play();
			return;
		}

		StageMapManager.instance.OnSelectStage(this);
	}
}
