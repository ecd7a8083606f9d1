/*
 * ScriptableObject asset holding the word list that FilterWordManager loads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FilterWords.asset", menuName = "FilterWords", order = 2100)]
public class FilterWords : ScriptableObject
{
    [HideInInspector]
    public string[] Words;
}
