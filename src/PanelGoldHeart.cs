/*
 * When the animator state exits, reports completion to a running batch or otherwise lets
 * PlayManager count the game, then destroys the animated object in both cases.
 */
using UnityEngine;

public class PanelGoldHeart : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// 돌아갈 곳 (배치 연출 완료 처리)
		if (Batch.instanceEnabled == true && Batch.instance.IsRun() == true)
		{
			Batch.instance.CommandComplete();
		}
		else if (PlayManager.instanceEnabled == true)
		{
			PlayManager.instance.CountGame();
		}

		Destroy(animator.gameObject);
	}
}
