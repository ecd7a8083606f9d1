/*
 * Forces its transform to the configured sibling position every frame.
 */
using UnityEngine;

public class FixSiblingIndex : MonoBehaviour
{
    public int SiblingIndex;

    private void Update()
    {
        transform.SetSiblingIndex(SiblingIndex);
    }
}
