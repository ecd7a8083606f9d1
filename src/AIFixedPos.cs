/*
 * Exposes the world position of the attached game object's transform.
 */
using UnityEngine;

public class AIFixedPos : MonoBehaviour
{

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
    }
}
