/*
 * Component that only stores one public float, nameLabelDis, which defaults to 120.
 */
using UnityEngine;

public class DrawPos : MonoBehaviour
{
    public float nameLabelDis = 120;
}
