/*
 * Holds inspector-set transform arrays, AimTarget and SightOri, with no logic.
 */
using UnityEngine;

public class AimArea : MonoBehaviour {

    public Transform[] AimTarget;
    public Transform[] SightOri;

}
