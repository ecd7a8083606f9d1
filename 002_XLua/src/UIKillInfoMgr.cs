using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The kill notices of the battle page. Each notice is a copy of the Template child; it fades out
/// by itself and comes back through Recycling for reuse. The newest notice is the last child.
/// </summary>
public class UIKillInfoMgr : MonoBehaviour
{
    public UIKillInfo Template;

    private readonly List<UIKillInfo> _alive = new List<UIKillInfo>();
    private readonly Stack<UIKillInfo> _idle = new Stack<UIKillInfo>();

    public bool HasAlive
    {
        get { return _alive.Count > 0; }
    }

    public void ShowKillInfo(PhotonTank killer, PhotonTank deceased)
    {
        UIKillInfo info = _idle.Count > 0 ? _idle.Pop() : Instantiate(Template, transform);
        _alive.Add(info);
        info.SetSibling(transform.childCount - 1);
        info.SetInfo(killer, deceased, this);
    }

    public void Recycling(UIKillInfo info)
    {
        _alive.Remove(info);
        _idle.Push(info);
    }
}
