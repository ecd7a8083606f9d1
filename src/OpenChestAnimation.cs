/*
 * Drives animator parameters for a chest-opening state: entering sets Open, each update of the
 * state named stateInfoName copies its normalized time into Process, and leaving that state clears
 * Open.
 */
using UnityEngine;

public class OpenChestAnimation : StateMachineBehaviour
{
    public string stateInfoName;

    public OpenChestAnimation()
    {
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("Open", true);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName(this.stateInfoName))
        {
            animator.SetFloat("Process", stateInfo.normalizedTime);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName(this.stateInfoName))
        {
            animator.SetBool("Open", false);
        }
    }
}
