/*
 * Holds the bindable data for one list item, with a level, icon, count, label and chest id, each
 * backed by a property object that the binding layer reads. Tapping the icon opens the chest
 * bubble for this item's ChestId and RankLevel, placed above with a (0, -60) offset.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = System.Object;

/// <summary>
/// Each public property forwards to its private property object, so the UI binding sees every
/// assignment.
/// </summary>
public class DataItem : ItemContext
{
    private readonly IntProperty _privateRankLevelProperty=new IntProperty();
    private readonly Property<string> _privateIconProperty=new Property<string>();
    private readonly IntProperty _privateNumProperty=new IntProperty();
    private readonly Property<string> _privateNameProperty=new Property<string>();
    private readonly IntProperty _privateChestIdProperty=new IntProperty();

    public int RankLevel
    {
        //等级
        get { return _privateRankLevelProperty.GetValue(); }
        set { _privateRankLevelProperty.SetValue(value); }

    }

    public string Icon
    {
        //图片
        get { return _privateIconProperty.GetValue();}
        set
        {
             _privateIconProperty.SetValue(value);
        }
    }

    public int Num
    {
        //数量
        get { return _privateNumProperty.GetValue(); }
        set
        {
            _privateNumProperty.SetValue(value);
        }
    }

    public string Name
    {
        //文字
        get { return _privateNameProperty.GetValue(); }
        set
        {
            _privateNameProperty.SetValue(value);
        }
    }

    public int ChestId
    {
        //箱子id
        get { return _privateChestIdProperty.GetValue(); }
        set
        {
            _privateChestIdProperty.SetValue(value);

        }
    }

    private void OnTapIcon()
    {
       // Vector2.down * 60 is (0, -60), which shifts the bubble 60 units down from its default
       // anchor.
       PageHepler.CallChestBubble(ChestId,Direction.Top,RankLevel,Vector2.down * 60,Direction.Top);
    }
}
