/*
 * Animator hook that destroys its object on exiting either the state or the state machine.
 */
using UnityEngine;

public class PopupDestroyer : StateMachineBehaviour {


    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }

    override public void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        Destroy(animator.gameObject);
    }
}
