using UnityEngine;

/// <summary>
/// A row of star objects that shows a count by activating the first Count stars.
/// </summary>
public class HpStarGroup : MonoBehaviour
{
    public GameObject[] Stars = new GameObject[0];

    public void SetStar(int count)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < count);
        }
    }
}
