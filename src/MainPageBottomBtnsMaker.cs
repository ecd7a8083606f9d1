/*
 * Holds a button prefab and an inspector-editable, ordered list of button names with five
 * defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainPageBottomBtnsMaker : MonoBehaviour
{
    [SerializeField] public GameObject     Prefab;
    [SerializeField] public List<string>   Btns = new List<string>() { "Store", "Garage", "Battle", "Events", "Social" };
}
