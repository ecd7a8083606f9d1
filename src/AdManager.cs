/*
 * Empty MonoBehaviour that declares no fields or methods.
 */
using LitJson;
using UnityEngine;

public class AdManager : MonoBehaviour
{
}
