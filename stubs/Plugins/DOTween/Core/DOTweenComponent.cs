// Stands in for DOTween's hidden DOTweenComponent: each frame it advances the tweens by Time.deltaTime.
using UnityEngine;

namespace DG.Tweening.Core
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
