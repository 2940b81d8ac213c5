using UnityEngine;

/// <summary>
/// Marks the character busy on entering the state. This class never clears the flag.
/// </summary>
public class CharacterEnterBusyBehavior : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       animator.SetBool("IsBusy", true);
    }
}
