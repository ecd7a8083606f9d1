using System;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class BindingTests : IDisposable
{
    public BindingTests()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        UGUIItemCollectionBinding.PrefabLoader = null;
        EngineHost.Reset();
    }

    private static T NewPage<T>() where T : AbstractPage
    {
        var go = new GameObject(typeof(T).Name);
        go.AddComponent<RootModelView>();
        return go.AddComponent<T>();
    }

    private static Text NewLabel(Transform parent, string path)
    {
        var go = new GameObject(path);
        go.transform.SetParent(parent);
        var label = go.AddComponent<Text>();
        go.AddComponent<UGUITextBinding>().Path = path;
        return label;
    }

    [Fact]
    public void PagePropertyChangeReachesItsTextBinding()
    {
        var page = NewPage<PopPage_Info>();
        var label = NewLabel(page.transform, "Title");
        EngineHost.Step();

        page.Title = "Rules";

        Assert.Equal("Rules", label.text);
    }

    [Fact]
    public void CollectionChangesReachTheCollectionBinding()
    {
        var page = NewPage<PopPage_GiftCodeReward>();
        var list = new GameObject("List");
        list.transform.SetParent(page.transform);
        var binding = list.AddComponent<UGUIItemCollectionBinding>();
        binding.Path = "GiftList";
        binding.ItemPrefab = "GiftItem";
        var prefab = new GameObject("GiftItem");
        NewLabel(prefab.transform, "RwdCount");
        UGUIItemCollectionBinding.PrefabLoader = name => name == "GiftItem" ? prefab : null;
        EngineHost.Step();

        page.GiftList.Add(new GiftCodeModel { RwdCount = "x5" });
        page.GiftList.Add(new GiftCodeModel { RwdCount = "x9" });
        EngineHost.Step();
        Assert.Equal(2, list.transform.childCount);
        Assert.Equal("x9", list.transform.GetChild(1).GetComponentInChildren<Text>().text);

        page.GiftList.Remove(0);
        Assert.Equal(1, list.transform.childCount);
        Assert.Equal("x9", list.transform.GetChild(0).GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void PathToNothingGivesNullAndStaysNull()
    {
        var page = NewPage<PopPage_Info>();
        var view = page.GetComponent<RootModelView>();

        Assert.Null(view.FindProperty("Subtitle"));
        page.AddPropetyRuntime("Subtitle", typeof(string));
        Assert.NotNull(page.FindProperty("Subtitle"));
        Assert.Null(view.FindProperty("Subtitle"));
    }
}
