/*
 * Drives the required Animator from a boolean. True enables it and replays animationClip from time
 * 0 on layer 0, and false only disables it. The Animator is fetched on first use.
 */
using DG.Tweening;
using UIBinding;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SimpleAnimatorControl : BooleanBinding
{
    private Animator animator;
    public string animationClip;

    protected override void ApplyNewValue(bool newValue)
    {
        if(animator == null)
            animator = GetComponent<Animator>();
        animator.enabled = newValue;
        if (newValue)
        {
            animator.Play(animationClip, 0, 0);
        }
    }
}
