/*
 * Shows a single cut scene animation and then leads on to the stage map. SetCut stores the cut in
 * a static field, so it must be called before this scene starts. Start then plays the box music
 * and activates only that cut.
 */
using UnityEngine;

public class CutSceneManager : MonoBehaviour 
{
	public GameObject[] cutAnimations;
    public GameObject canvas;

	private int curIndex = 0;

	public enum CutIndex
	{
		INTRO,
        CUT1,
        CUT2,
        CUT3,
        ENDING1,
        ENDING2,
    }

	public static bool isFlag = false;

	private static CutIndex cutIndex = CutIndex.INTRO;

    void Start()
    {
        AudioManager.instance.Play("SOUND_BG_OPENBOX");
        ShowAnimation(cutIndex);
    }

    void ShowAnimation(CutIndex index)
	{
		for(int i = 0; i < cutAnimations.Length; i++)
		{
			if(cutAnimations[i] != null)
			{
				cutAnimations[i].SetActive(false);
			}
		}

		// The enum value indexes cutAnimations directly, so the array must list the cuts in enum
		// order.
		cutAnimations[(int)index].SetActive(true);
		isFlag = false;
	}
	
	void Update()
	{
	}

	public void OnButtonGoGame()
	{
		GameManager.instance.gameMode = GameManager.GAME_MODE.STORY;

		if(Global.instance.lastSelectField == 0)
		{
			Global.instance.currentFieldNo = DataManager.instance.userData.stageRecord.openFieldNo; 
		}
		
		GameSceneManager.LoadScene(GameSceneManager.TYPE.STAGE_MAP, null, null);

		Util.ES2Save<bool>("config_data", "openning", true);
	}

	public static void SetCut(CutIndex _cutIndex)
	{
		cutIndex = _cutIndex;
	}
}
