using UnityEngine;

/// <summary>
/// The build's version code, kept in Resources.
/// </summary>
public class About : ScriptableObject
{
    public int VersionCode;

    public override string ToString()
    {
        return string.Format("[About: VersionCode={0}]", VersionCode);
    }
}
