using UnityEngine;

/// <summary>
/// Carrying is set on entry so the crossbow is blocked from the start of the grab. Only the busy
/// flag is cleared on exit.
/// </summary>
public class CharacterGrabLanternBehaviour : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       animator.SetBool("IsCarryingLantern", true);
       animator.SetBool("IsBusy", true);
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsBusy", false);
    }
}
