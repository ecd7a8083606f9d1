/*
 * Empty component that can only be added to an object with a Camera.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class DrawAuxiliaryLine : MonoBehaviour
{
}
