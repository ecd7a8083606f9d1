using UnityEngine;

/// <summary>
/// Marks where a track throws clods: the track side it belongs to and the direction (1 or
/// -1) of wheel movement it faces; it emits while the wheels turn the other way.
/// </summary>
public class EMark_TrackClods : MonoBehaviour
{
    public WheelSide side;
    public int direction = 1;
}
