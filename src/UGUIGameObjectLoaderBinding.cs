/*
 * A boolean binding that shows a configured prefab when the bound value is true and hides it when
 * it is false. The first show instantiates the prefab under this transform and applies the stored
 * layout. Later shows and hides only toggle the instance's active state. The virtual LoadPrefab
 * and HidePrefab hooks let subclasses choose which LoadPrefab entries to show or hide.
 */
using UIBinding;
using UnityEngine;

public class UGUIGameObjectLoaderBinding : BooleanBinding
{
    //加载的部件
    public LoadPrefab prefab= new LoadPrefab();

    protected override void ApplyNewValue(bool newValue)
    {
        if (newValue)
        {
            LoadPrefab();
        }
        else
        {
            HidePrefab();
        }

    }
    //隐藏部件
    protected virtual void HidePrefab()
    {
        HidePrefab(this.prefab);
    }
    //加载部件
    protected virtual void LoadPrefab()
    {
        LoadPrefab(this.prefab);
    }
    /// <summary>
    /// 加载部件
    /// </summary>
    /// <param name="item"></param>
    protected GameObject LoadPrefab(LoadPrefab item)
    {
        //如果没有加载过
        if (!item.IsLoad)
        {
            //实例化
            GameObject perfab   = GameObject.Instantiate(item.Perfab, transform) as GameObject;
            // The instance takes the source's name, so it drops Unity's "(Clone)" suffix.
            perfab.name= item.Perfab.name;
            perfab.transform.SetSiblingIndex( item.SiblingIndex);
            (perfab.transform as RectTransform).anchoredPosition = item.Position;
            perfab.transform.localRotation = item.Rotation;
            perfab.transform.localScale = item.Scale;
            // A zero SizeDelta keeps the size the prefab already has.
            if (item.SizeDelta != Vector2.zero) (perfab.transform as RectTransform).sizeDelta = item.SizeDelta;

            // From here on, Perfab holds the instance instead of the source prefab, and IsLoad
            // stops a second instantiation.
            item.Perfab = perfab;

            perfab.SetActive( true);
            item.IsLoad = true;
        }
        else
        {
            item.Perfab.SetActive(true);
        }

   
      return item.Perfab;
    }
    /// <summary>
    /// 隐藏部件
    /// </summary>
    /// <param name="item"></param>
    protected void HidePrefab( LoadPrefab item)
    {
        // Hiding before the first load does nothing, because no instance exists yet.
        if (item.IsLoad)
        {
            item.Perfab.SetActive(false);
        }
    }
}
