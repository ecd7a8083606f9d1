/*
 * Empty MonoBehaviour with no members, usable only as a component type.
 */
using UnityEngine;

public class DrawBounds : MonoBehaviour
{
}
