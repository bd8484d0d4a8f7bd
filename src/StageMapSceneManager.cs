using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of the stage map scene, on the object named "SceneManager" (StageMapManager finds it by
/// that name). It holds the scene's parts for the persistent StageMapManager, which builds the map
/// from them.
/// </summary>
public class StageMapSceneManager : CommonSceneManager
{
	public FieldMap fieldMap;
	public HeroCursor heroCursor;
	public GameObject prefLastStageEffect;

	public Text stageTitleText;	// 선택한 스테이지 이름("필드-스테이지").
	public GameObject imgLock;		// 이글루 레벨이 모자라 잠긴 스테이지 표시.

	public GameObject defaultStoryModeStageButton;

	public GameObject prefStageInfoPanel;

	public Loading loading;		// 맵을 구성하는 동안 덮는 로딩 화면.

	/// <summary>
	/// The loading overlay covers the map until StageMapManager.LoadScene ends with
	/// GameSceneManager.SceneReady(moveFieldLoading), which hides it.
	/// </summary>
	void Start()
	{
		if (loading != null)
		{
			loading.gameObject.SetActive(true);
		}

		StageMapManager.instance.moveFieldLoading = loading;
		StageMapManager.instance.InitScene();
	}

	/// <summary>
	/// A second press on the selected stage's button: loads the stage (title text, igloo lock)
	/// and opens its info popup, whose play button starts the stage.
	/// </summary>
	public void OnBtnSelect_Play()
	{
		if (StageMapManager.selectedStageButton == null)
		{
			return;
		}

		StageMapManager.instance.LoadStageInfoPanel();
		StageMapManager.instance.ShowStageInfoPanel(prefStageInfoPanel);
	}
}
