/*
 * Inspector settings for building tab buttons: a prefab, the button names, and the active and
 * inactive sizes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TabBtnsMaker : MonoBehaviour {
    public GameObject Prefab;
    public List<string> Btns = new List<string> { "Setting", "News", "More" };
    public Vector2 ActiveSize = new Vector2(340, 90);
    public Vector2 DeactiveSize = new Vector2(340, 72);
}
