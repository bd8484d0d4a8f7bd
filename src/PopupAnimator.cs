/*
 * Animator state hook that destroys a popup when the state exits, unless the popup carries a
 * CommonPopupPanel marked isDontDestroy. Objects without that component are destroyed either way.
 */
using UnityEngine;

public class PopupAnimator : StateMachineBehaviour
{

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator != null && animator.gameObject != null && animator.gameObject.GetComponent<CommonPopupPanel>() != null)
        {
            if (animator.gameObject.GetComponent<CommonPopupPanel>().isDontDestroy == false)
            {
                Destroy(animator.gameObject);
            }
        }
        else
        {
            // 팝업 consume 오류에 대한 대응 
            Destroy(animator.gameObject);
        }
    }
}
