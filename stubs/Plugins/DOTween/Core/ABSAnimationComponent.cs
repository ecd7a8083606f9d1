// Stands in for DOTween Pro's ABSAnimationComponent, the base of its tween components: the settings they share and the tween built from them.
using UnityEngine;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public string id = string.Empty;
        public bool autoPlay = true;
        public bool autoKill = true;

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

        public void DORewind()
        {
            tween.Rewind();
        }

        /// <summary>
        /// Builds the tween anew with the shared settings, killing the old one unless a sequence
        /// holds it.
        /// </summary>
        protected void CreateTween()
        {
            if (_tween != null && _tween.sequenceParent == null)
            {
                _tween.Kill();
            }
            Tweener t = NewTween();
            t.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetEase(easeType);
            if (!string.IsNullOrEmpty(id))
            {
                t.SetId(id);
            }
            Configure(t);
            if (!autoPlay)
            {
                t.Pause();
            }
            _tween = t;
        }

        /// <summary>
        /// The component's own tween of its GameObject.
        /// </summary>
        protected abstract Tweener NewTween();

        protected virtual void Configure(Tweener t)
        {
        }
    }
}
