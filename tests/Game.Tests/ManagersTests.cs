/*
 * Exercises shared managers against a running engine: the pause broadcast from TimeEx, the scene
 * and game scopes of SGData, FilterWordManager's masking through InputFilter, and the comparer
 * convention of Sort.QuikSort. Each test starts its own engine root and stops it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Messegers;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ManagersTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine();

    public void Dispose()
    {
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void PauseIsBroadcastOnceToListenersUntilTheyLeave()
    {
        var received = new List<bool>();
        Callback<bool> listener = paused => received.Add(paused);
        Messenger<bool>.AddListener("ManualPauseGame", listener);
        try
        {
            TimeEx.PauseTime();
            // A second pause while already paused must not broadcast again. After the listener is
            // removed, the later pause and resume reach nothing, so only true and then false are
            // recorded.
            TimeEx.PauseTime();
            TimeEx.ResumeTime();
        }
        finally
        {
            Messenger<bool>.RemoveListener("ManualPauseGame", listener);
        }
        TimeEx.PauseTime();
        TimeEx.ResumeTime();

        Assert.Equal(new[] { true, false }, received);
    }

    [Fact]
    public void SceneDataIsDroppedWithTheSingletonAndGameDataIsKept()
    {
        SGData.Put("scene", 1);
        SGData.Put("game", 2, SGData.DataScope.Game);
        Assert.True(MonoSingletonAC<SGData>.Exist());

        UnityEngine.Object.DestroyImmediate(SGData.Inst.gameObject);

        Assert.False(MonoSingletonAC<SGData>.Exist());
        // The scene-scoped value goes with the singleton and reads as the default 0, while the
        // Game-scoped 2 survives.
        Assert.Equal(0, SGData.GetInt("scene"));
        Assert.Equal(2, SGData.GetInt("game", 0, SGData.DataScope.Game));
    }

    [Fact]
    public void FilterWordManagerMasksListedWordsIgnoringCaseAndLongestFirst()
    {
        TestHost.WriteAsset("filterwords", "FilterWords.json", "{\"Words\":[\"bad\",\"badword\"]}");
        TestHost.LoadBundles();

        FilterWordManager.Init();

        string text = null;
        bool contains = false;
        // Polls until the filter reports a match and fails after 5000 ms, so the words only need
        // to become available some time after Init.
        Assert.True(SpinWait.SpinUntil(() =>
        {
            text = InputFilter.Filter("A BadWord, not bad", out contains);
            return contains;
        }, 5000));
        // BadWord is masked as one seven-letter word rather than as bad plus word, and the
        // lowercase bad gets three stars.
        Assert.Equal("A *******, not ***", text);
        Assert.Equal("all good", InputFilter.Filter("all good", out contains));
        Assert.False(contains);
    }

    [Fact]
    public void QuikSortPutsAnElementAfterThoseItIsGreaterThan()
    {
        var hits = new RaycastHit[3];
        hits[0].distance = 30f;
        hits[1].distance = 10f;
        hits[2].distance = 20f;

        // The comparer answers whether left is greater, so 30, 10, 20 ends in ascending order as
        // 10, 20, 30.
        Sort.QuikSort(hits, (left, right) => left.distance > right.distance);

        Assert.Equal(new[] { 10f, 20f, 30f }, Array.ConvertAll(hits, hit => hit.distance));
    }
}
