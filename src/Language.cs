using UnityEngine;

/// <summary>
/// One language's text table, an asset of the "languages" bundle named after the language.
/// </summary>
public class Language : ScriptableObject
{
    public StringStringDictionary Dict = new StringStringDictionary();
}
