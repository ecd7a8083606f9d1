// Stands in for Loom's hidden MonoBehaviour: each frame it runs the actions queued for the main thread.
using UnityEngine;

namespace LM
{
    internal sealed class LoomRunner : MonoBehaviour
    {
        private void Update()
        {
            Loom.RunQueued();
        }
    }
}
