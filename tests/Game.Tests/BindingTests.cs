/*
 * These tests check that UI bindings under a RootModelView follow their model. A page property
 * updates a text label, and a collection fills and trims a list of prefab copies. A missing path
 * resolves to null, a rewritten context rebinds the view, and a scale binding sets localScale.
 * Each test builds its GameObjects by hand, gives each binding a Path, and steps the engine before
 * changing the model.
 */
using System;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs tests that share a collection one at a time, so these tests never touch the static
/// engine state alongside the other "Engine" test classes.
/// </summary>
[Collection("Engine")]
public class BindingTests : IDisposable
{
    public BindingTests()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        // PrefabLoader is static, so clearing it here stops one test's loader from reaching the
        // next.
        UGUIItemCollectionBinding.PrefabLoader = null;
        EngineHost.Reset();
    }

    /// <summary>
    /// The page's GameObject carries both a RootModelView and the page, and tests fetch that view
    /// with GetComponent.
    /// </summary>
    private static T NewPage<T>() where T : AbstractPage
    {
        var go = new GameObject(typeof(T).Name);
        go.AddComponent<RootModelView>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The GameObject's name doubles as the binding path, so NewLabel(t, "Title") binds to a
    /// property named Title.
    /// </summary>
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
        var view = new GameObject("Store_IAPChest").AddComponent<RootModelView>();
        var model = new Store_IAPChestModel(null);
        view.SetContext(model);
        var list = new GameObject("List");
        list.transform.SetParent(view.transform);
        var binding = list.AddComponent<UGUIItemCollectionBinding>();
        binding.Path = "IAPChest";
        binding.ItemPrefab = "ChestItem";
        var prefab = new GameObject("ChestItem");
        NewLabel(prefab.transform, "Name");
        // The loader returns the prefab only for "ChestItem" and null for any other name.
        UGUIItemCollectionBinding.PrefabLoader = name => name == "ChestItem" ? prefab : null;
        EngineHost.Step();

        model.IAPChest.Add(new IAPChest { Name = "Gold" });
        model.IAPChest.Add(new IAPChest { Name = "Silver" });
        // The adds show up only after a step, but the removal below is checked with no step in
        // between.
        EngineHost.Step();
        Assert.Equal(2, list.transform.childCount);
        Assert.Equal("Silver", list.transform.GetChild(1).GetComponentInChildren<Text>().text);

        model.IAPChest.Remove(0);
        Assert.Equal(1, list.transform.childCount);
        Assert.Equal("Silver", list.transform.GetChild(0).GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void PathToNothingGivesNullAndStaysNull()
    {
        var page = NewPage<PopPage_Info>();
        var view = page.GetComponent<RootModelView>();

        Assert.Null(view.FindProperty("Subtitle"));
        page.AddPropetyRuntime("Subtitle", typeof(string));
        Assert.NotNull(page.FindProperty("Subtitle"));
        // After the property is added at runtime, the page finds it, but the view's earlier null
        // answer for "Subtitle" stands.
        Assert.Null(view.FindProperty("Subtitle"));
    }
    [Fact]
    public void AContextSetAgainWithRewriteRebindsTheViewToTheNewModel()
    {
        var view = new GameObject("SignInDay").AddComponent<RootModelView>();
        var first = new SignInItem();
        view.SetContext(first);
        var label = NewLabel(view.transform, "ItemName");
        EngineHost.Step();

        var second = new SignInItem();
        // Because the context is rewritten with true, the later write to first ("Silver") must not
        // reach the label.
        view.SetContext(second, true);
        second.ItemName = "Gold";
        first.ItemName = "Silver";

        Assert.Equal("Gold", label.text);
    }

    [Fact]
    public void AScaleBindingScalesItsObjectToEachBoundValue()
    {
        var view = new GameObject("SignInDay").AddComponent<RootModelView>();
        var item = new SignInItem();
        view.SetContext(item);
        // sizeDelta is set before binding so the test can check that scaling leaves the rect's
        // 100×50 size alone.
        var icon = new GameObject("Icon", typeof(RectTransform));
        icon.transform.SetParent(view.transform);
        icon.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
        icon.AddComponent<UGUILocalScaleBinding>().Path = "IconScale";
        EngineHost.Step();

        item.IconScale = new Vector3(0.8f, 0.8f, 0.8f);
        EngineHost.Step();
        item.IconScale = new Vector3(0.4f, 0.4f, 0.4f);
        EngineHost.Step();

        // The scale is the last bound value, 0.4, and not 0.8 × 0.4 = 0.32, and the model keeps
        // its own value.
        Assert.Equal(new Vector3(0.4f, 0.4f, 0.4f), icon.transform.localScale);
        Assert.Equal(new Vector3(0.4f, 0.4f, 0.4f), item.IconScale);
        Assert.Equal(new Vector2(100, 50), icon.GetComponent<RectTransform>().sizeDelta);
    }
}
