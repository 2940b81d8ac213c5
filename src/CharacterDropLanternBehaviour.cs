using UnityEngine;

/// <summary>
/// Animator state hook for the lantern drop. The character stays busy while the state runs and
/// stops carrying only when the state exits.
/// </summary>
public class CharacterDropLanternBehaviour : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       animator.SetBool("IsBusy", true);
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsBusy", false);
        animator.SetBool("IsCarryingLantern", false);
    }
}
