/*
 * Empty MonoBehaviour; attaching it adds no behavior to an object.
 */
using UnityEngine;

public class NavmeshPathGizmo : MonoBehaviour
{
}
