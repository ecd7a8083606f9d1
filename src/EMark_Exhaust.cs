using UnityEngine;

/// <summary>
/// Marks where on a tank's effect root the exhaust smoke comes out.
/// </summary>
public class EMark_Exhaust : MonoBehaviour
{
}
