using UnityEngine;

public class RandomAnimIndexBehaviour : StateMachineBehaviour
{

    public int numAnims;


    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Integer Random.Range excludes the maximum, so numAnims 3 yields 0, 1 or 2.
        animator.SetInteger("AnimIndex", Random.Range(0, numAnims));

    }
}
