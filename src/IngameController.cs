/*
 * Shared handlers for in-game popup buttons. Going back either hands a STATE_GO_BACK command to a
 * running batch or returns to the previous scene, falling back to the stage map. Retry reloads the
 * current scene only when the stage start condition passes.
 */
using UnityEngine;

public class IngameController : CommonPopupPanel
{
    public virtual void OnBtnSelect_GoBack()
    {
        ExitGame();
    }

    public virtual void OnBtnSelect_Retry()
    {
        RetryGame();
    }

	public void ExitGame()
	{
		if (GameManager.instance.LoadBatchProcess())
		{
			Batch.instance.AddCommand(Batch.CommandType.STATE_GO_BACK);
			Batch.instance.RunCommand();
			return;
		}

        if (!GameSceneManager.GoPreviewScene())
        {
            GameSceneManager.LoadScene(GameSceneManager.TYPE.STAGE_MAP);
        }
	}

	public void RetryGame()
	{
        if (StageMapManager.instance.CheckStartCondition(0) == false)
        {
            return;
        }

        GameSceneManager.LoadScene(GameSceneManager.GetCurrentScene());
        return;
    }
}
