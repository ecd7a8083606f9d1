// Stands in for DOTween's tween manager: the root tweens, advanced once a frame by a hidden runner on the engine's frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static DOTweenComponent _component;

        /// <summary>
        /// New tweens play from the next frame on.
        /// </summary>
        internal static void Add(Tween tween)
        {
            if (_component == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                _component = go.AddComponent<DOTweenComponent>();
            }
            Tweens.Add(tween);
            tween.Play();
        }

        internal static void Remove(Tween tween)
        {
            Tweens.Remove(tween);
        }

        internal static Tween[] Snapshot()
        {
            return Tweens.ToArray();
        }

        /// <summary>
        /// Like DOTween's safe mode, a tween whose Unity target was destroyed, or that throws, is
        /// killed and the others go on.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in Snapshot())
            {
                if (!tween.active || !tween.isPlaying)
                {
                    continue;
                }
                var unityTarget = tween.target as UnityEngine.Object;
                if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
                {
                    tween.Kill(false);
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime * tween.timeScale);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.Kill(false);
                }
            }
        }

        /// <summary>
        /// Drops every tween without callbacks; with destroy the runner goes too.
        /// </summary>
        internal static void Clear(bool destroy)
        {
            foreach (var tween in Tweens)
            {
                tween.active = false;
                tween.isPlaying = false;
            }
            Tweens.Clear();
            if (destroy && _component != null)
            {
                UnityEngine.Object.Destroy(_component.gameObject);
                _component = null;
            }
        }
    }
}
