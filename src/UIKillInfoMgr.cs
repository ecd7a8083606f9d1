using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The kill notices of the battle page. A notice fades out by itself and comes back through
/// Recycling; HasAlive holds while any is still showing.
/// </summary>
public class UIKillInfoMgr : MonoBehaviour
{
    private readonly List<UIKillInfo> _alive = new List<UIKillInfo>();

    public bool HasAlive
    {
        get { return _alive.Count > 0; }
    }

    public void Recycling(UIKillInfo info)
    {
        _alive.Remove(info);
    }
}
