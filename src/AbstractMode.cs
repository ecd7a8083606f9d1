using UnityEngine;
using UIComponent;

/// <summary>
/// Mode抽象类
/// </summary>
public abstract class AbstractMode : UIBinding.Context
{
    /// <summary>
    /// May be null, in which case OnTapClose does nothing.
    /// </summary>
    protected readonly AbstractPage Page;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="page">Mode所属于的Page</param>
    protected AbstractMode(AbstractPage page)
    {
        Page = page;
    }
    
    #region 事件回调函数
    /// <summary>
    /// 关闭当前界面的响应回调
    /// </summary>
    public virtual void OnTapClose()
    {
        if (Page != null)
        {
            Page.Hide();
        }
    }
    #endregion
}
