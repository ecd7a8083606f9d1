// Stands in for DOTween Pro's DOTweenAnimation component: on Awake it builds one tween of its GameObject from its serialized settings.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType
    {
        LocalMove,
        LocalRotate,
        Scale,
        Fade,
        ShakeRotation
    }

    public class DOTweenAnimation : ABSAnimationComponent
    {
        public DOTweenAnimationType animationType;
        public bool isRelative;
        public bool isFrom;
        public float endValueFloat;
        public Vector3 endValueV3;

        /// <summary>
        /// Plays the tween again from its start. A killed tween is built anew, and so is a
        /// relative one when fromHere is true, so that it runs from where the target is now.
        /// </summary>
        public void DORestart(bool fromHere = false)
        {
            if (!tween.IsActive() || (fromHere && isRelative))
            {
                CreateTween();
            }
            tween.Restart();
        }

        protected override Tweener NewTween()
        {
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove:
                    return DOTween.To(() => transform.localPosition, v => transform.localPosition = v, endValueV3, duration);
                case DOTweenAnimationType.LocalRotate:
                    return transform.DOLocalRotate(endValueV3, duration);
                case DOTweenAnimationType.Scale:
                    return transform.DOScale(endValueV3, duration);
                case DOTweenAnimationType.Fade:
                    var group = GetComponent<CanvasGroup>();
                    return group != null ? group.DOFade(endValueFloat, duration) : GetComponent<Graphic>().DOFade(endValueFloat, duration);
                default:
                    return transform.DOShakeRotation(duration, endValueV3);
            }
        }

        protected override void Configure(Tweener t)
        {
            if (isFrom)
            {
                t.From(isRelative);
            }
            else
            {
                t.isRelative = isRelative;
            }
        }
    }
}
