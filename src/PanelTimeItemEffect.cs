/*
 * On animator state exit, completes the running batch command and stops there, or otherwise lets
 * PlayManager count the game. It does not destroy the animated object.
 */
using UnityEngine;

public class PanelTimeItemEffect : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// 돌아갈 곳 (배치 연출 완료 처리)
		if (Batch.instanceEnabled == true && Batch.instance.IsRun() == true)
		{
			Batch.instance.CommandComplete();
			return;
		}

        if (PlayManager.instanceEnabled)
        {
            PlayManager.instance.CountGame();
        }	
	}
}
