/*
 * Replays a DOTweenPath forever. The first run starts at once without its delay, and each
 * completion restarts it after delayTime seconds, 50 by default.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = System.Object;
using Sequence = DG.Tweening.Sequence;
[RequireComponent(typeof(DOTweenPath))]
public class DOTweenPathRestartSetting : MonoBehaviour
{
    public DOTweenPath dOTweenPath;
    private Tween tween;
    public float delayTime = 50;
    public void Start()
    {
        dOTweenPath.DORewind();
        tween = dOTweenPath.tween;
        tween.Restart(false);
        tween.OnComplete(() =>
        {
            tween.Restart(true, delayTime);
        });
    }
}
