using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays the tweens of several DOTweenAnimation components as one sequence, in list order; a step
/// marked Join starts together with the step before it.
/// </summary>
public class DOTweenSequence : MonoBehaviour
{
    [Serializable]
    public class Step
    {
        public DOTweenAnimation Animation;
        public bool Join;
    }

    public List<Step> Steps = new List<Step>();

    public Sequence sequence { get; private set; }

    /// <summary>
    /// Builds the sequence anew from the steps and plays it.
    /// </summary>
    public void Create()
    {
        if (sequence != null)
        {
            sequence.Kill();
        }

        sequence = DOTween.Sequence();
        foreach (Step step in Steps)
        {
            if (step.Join)
            {
                sequence.Join(step.Animation.tween);
            }
            else
            {
                sequence.Append(step.Animation.tween);
            }
        }
    }
}
