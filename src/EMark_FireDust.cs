using UnityEngine;

/// <summary>
/// Marks where on a tank's effect root the dust of a shot rises.
/// </summary>
public class EMark_FireDust : MonoBehaviour
{
}
