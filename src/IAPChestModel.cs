/*
 * Binding data for the IAP chest page. IAPChest is one list entry, and each of its five values is
 * kept in a UIBinding property object behind a get/set wrapper. Store_IAPChestModel holds the
 * collection of those entries; Store_IAPChest fills it and refreshes it.
 */
using UnityEngine;
using UIBinding;
/// <summary>
/// IAPChest标签绑定数据类
/// </summary>
public class IAPChest : ItemContext
{
    private readonly IntProperty _privateRankLevelProperty = new IntProperty();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly IntProperty _privateNumProperty = new IntProperty();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly IntProperty _privateChestIdProperty = new IntProperty();

    public int RankLevel
    {
        get { return _privateRankLevelProperty.GetValue(); }
        set { _privateRankLevelProperty.SetValue(value); }
    }

    public string Icon
    {
        get { return _privateIconProperty.GetValue(); }
        set { _privateIconProperty.SetValue(value); }
    }

    public int Num
    {
        get { return _privateNumProperty.GetValue(); }
        set { _privateNumProperty.SetValue(value); }
    }

    public string Name
    {
        get { return _privateNameProperty.GetValue(); }
        set { _privateNameProperty.SetValue(value); }
    }

    public int ChestId
    {
        get { return _privateChestIdProperty.GetValue(); }
        set { _privateChestIdProperty.SetValue(value); }
    }
}


/// <summary>
/// IAPChest页面绑定数据类
/// </summary>
public class Store_IAPChestModel : AbstractMode {
    /// <summary>
    /// The collection is created once and cannot be replaced. Callers add entries and update them
    /// in place through the IAPChest getter.
    /// </summary>
    private readonly Collection<IAPChest> _privateIAPChest = new Collection<IAPChest>();

    public Collection<IAPChest> IAPChest
    {
        get { return _privateIAPChest; }
    }

    /// <summary>
    /// The owning page is passed straight to the base class; this model adds no setup of its own.
    /// </summary>
    public Store_IAPChestModel(AbstractPage basePage)
        : base(basePage)
    {
    }
}
