/*
 * Collects the DOTweenAnimation tweens of this object and its children into one sequence when the
 * object wakes. Play, Pause and Kill then control that sequence. Because Init runs in Awake,
 * inQueue has to be set in the serialized data to take effect.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class MultiTweenManager : MonoBehaviour
{
    private Sequence sequence;
    // true动画结束后自动销毁
    public bool autoDestroy;

    public bool inQueue;

    void Awake()
    {
        Init();
    }
    void OnDestroy()
    {
        if (sequence != null)
        {
            sequence = null;
        }
    }
    void Init()
    {
        DOTweenAnimation[] doTweenAnimations = GetComponentsInChildren<DOTweenAnimation>();
        sequence = DOTween.Sequence();
        foreach (var doTweenAnimation in doTweenAnimations)
        {
            if (doTweenAnimation.autoPlay)
            {
                // Autoplay is switched off so that the tweens only run through the sequence.
                doTweenAnimation.autoPlay = false;
            }

            // When inQueue is true, Append plays the tweens one after another. Otherwise Join runs
            // them together.
            if (inQueue)
            {
                sequence.Append(doTweenAnimation.tween);
            }
            else
            {
                sequence.Join(doTweenAnimation.tween);
            }
        }
    }
    public void Play()
    {
        if (sequence != null)
        {
            sequence.PlayForward();
            // On completion the game object is destroyed when autoDestroy is set.
            sequence.OnComplete(() =>
            {
                if (autoDestroy)
                {
                    DestroyImmediate(gameObject);
                }
            });
        }
    }
    public void Pause()
    {
        if (sequence != null)
        {
            sequence.Pause();
        }
    }
    public void Kill(bool complete)
    {
        if (sequence != null)
        {
            sequence.Kill(complete);
        }
    }
}
