using UnityEngine;

public class SkyBoxDarkBehaviour : StateMachineBehaviour
{

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Requires a Sky component on the Animator's object; without one this throws.
        animator.gameObject.GetComponent<Sky>().AnimationDone();
    }

}
