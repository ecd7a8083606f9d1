using System;
using UnityEngine;

/// <summary>
/// A two-state swap: true shows prefab and hides deactivePrefab, false does the reverse.
/// </summary>
public class UGUIActiveGameObjectLoaderBinding : UGUIGameObjectLoaderBinding
{
    /// <summary>
    /// 失活Prefab
    /// </summary>
    public LoadPrefab deactivePrefab = new LoadPrefab();

    /// <summary>
    /// 重写加载
    /// </summary>
    protected override void LoadPrefab()
    {
        LoadPrefab(this.prefab);
        //失活预制体 
        HidePrefab(this.deactivePrefab);
    }


    /// <summary>
    /// 重写隐藏
    /// </summary>
    protected override void HidePrefab()
    {
        HidePrefab(this.prefab);

        // The first call creates the deactivePrefab instance; later calls only activate it again.
        LoadPrefab(this.deactivePrefab);
    }

}
[Serializable]
public class LoadPrefab
{
    /// <summary>
    /// 对象
    /// </summary>
    public GameObject Perfab;
    /// <summary>
    /// 位置排序
    /// </summary>
    public int SiblingIndex = 0;
    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 Position = Vector3.zero;
    /// <summary>
    /// 角度
    /// </summary>
    public Quaternion Rotation = Quaternion.identity;
    /// <summary>
    /// 缩放大小
    /// </summary>
    public Vector3 Scale = Vector3.one;
    /// <summary>
    /// 尺寸
    /// </summary>
    public Vector2 SizeDelta = Vector2.zero;
    /// <summary>
    /// 是否已经加载
    /// </summary>
    public bool IsLoad { get; set; }

}
