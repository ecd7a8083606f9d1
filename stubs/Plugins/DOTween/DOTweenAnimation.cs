// Stands in for DOTween Pro's DOTweenAnimation component: on Awake it builds one tween of its GameObject from its serialized settings.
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

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public string id = string.Empty;
        public bool isRelative;
        public bool isFrom;
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;

        private Tween _tween;

        /// <summary>
        /// The tween, targeting this GameObject; built on first use if Awake has not run yet.
        /// </summary>
        public Tween tween
        {
            get
            {
                if (_tween == null)
                {
                    CreateTween();
                }
                return _tween;
            }
        }

        private void Awake()
        {
            if (_tween == null)
            {
                CreateTween();
            }
        }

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
            _tween.Restart();
        }

        public void DORewind()
        {
            tween.Rewind();
        }

        private void CreateTween()
        {
            if (_tween != null && _tween.sequenceParent == null)
            {
                _tween.Kill();
            }
            Tweener t;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove:
                    t = DOTween.To(() => transform.localPosition, v => transform.localPosition = v, endValueV3, duration);
                    break;
                case DOTweenAnimationType.LocalRotate:
                    t = transform.DOLocalRotate(endValueV3, duration);
                    break;
                case DOTweenAnimationType.Scale:
                    t = transform.DOScale(endValueV3, duration);
                    break;
                case DOTweenAnimationType.Fade:
                    var group = GetComponent<CanvasGroup>();
                    t = group != null ? group.DOFade(endValueFloat, duration) : GetComponent<Graphic>().DOFade(endValueFloat, duration);
                    break;
                default:
                    t = transform.DOShakeRotation(duration, endValueV3);
                    break;
            }
            t.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetEase(easeType);
            if (!string.IsNullOrEmpty(id))
            {
                t.SetId(id);
            }
            if (isFrom)
            {
                t.From(isRelative);
            }
            else
            {
                t.isRelative = isRelative;
            }
            if (!autoPlay)
            {
                t.Pause();
            }
            _tween = t;
        }
    }
}
