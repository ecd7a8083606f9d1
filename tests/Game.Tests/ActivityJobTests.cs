/*
 * Runs the game's activity pages and profiles against an engine host and a local backend, checking
 * festival login days, achievement claims, mission-log panels and daily gifts. The field
 * initializers start the engine and backend for each test instance. The constructor then loads
 * bundles, seeds user 1001 through a handed-in server response, shows pages and records every
 * flushed request name in _sent. Dispose clears the static loaders, stops the backend and shuts
 * the engine down. Tests drive pages by taps and engine steps, then assert on page state or on the
 * names sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Both test classes share the Engine collection, so xUnit runs their tests one at a time instead
/// of in parallel; the engine and the static loaders they set are shared between tests.
/// </summary>
[Collection("Engine")]
public class ActivityJobTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the engine is up, rooted at the
    /// repository's Assets folder, before the constructor touches Application.persistentDataPath;
    /// Dispose hands the same root back to StopEngine.
    /// </summary>
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();
    /// <summary>
    /// Request method names in flush order; a test takes its count before an action so it can wait
    /// for what that action sends.
    /// </summary>
    private readonly List<string> _sent = new List<string>();

    public ActivityJobTests()
    {
        // The backend is started here and its return value goes to CopyShipped; Dispose stops it.
        TestHost.CopyShipped("Android", Application.persistentDataPath, _backend.Start());
        TestHost.LoadBundles();
        Identifys.UserId = "1001";
        // The battle record is itself a JSON string inside the response, which is why its quotes
        // are escaped twice.
        MonoSingleton<Server>.Inst.HandResponse("{\"time\":1700000000,\"method\":\"UpdateProfile\",\"data\":{"
            + "\"id\":1001,\"UserAlias\":\"Tanker\",\"BattleRecord\":\"{\\\"TTR_BT\\\":1,\\\"@JT\\\":1}\"}}");
        TestHost.ShowPagesFromShippedViews();
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
        // Subscribing here means every request flushed during a test, including ones sent while
        // pages open, ends up in _sent.
        MonoSingleton<Request>.Inst.OnBeforeFlushEvent += _sent.Add;
    }

    public void Dispose()
    {
        // Static loaders are reset so the next test in the collection starts without them.
        PageMgr.PageLoader = null;
        UGUIItemCollectionBinding.PrefabLoader = null;
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    // Once day 1 of a new festival is claimed, the festival login offers day 2 and waits
    // for tomorrow instead of offering day 1 again.
    [Fact]
    public void AClaimedFestivalLoginDayIsNotOfferedAgain()
    {
        var profile = new FestivalLoginRwdProfile();
        // A profile loaded from an object holding only an id has no day claimed yet, so day 1 is
        // active.
        profile.LoadProfile("{\"id\":0}");
        double timeToWait;
        Assert.Equal(1, profile.GetActiveRewardDayIdx(out timeToWait));

        profile.ReceiveFestivalLoginRwd(1);

        Assert.Equal(2, profile.GetActiveRewardDayIdx(out timeToWait));
        // A positive wait separates day 2 waiting for tomorrow from day 2 already open.
        Assert.True(timeToWait > 0);
    }

    [Fact]
    public void AReachedAchievementIsClaimedOnceFromTheAchievementTab()
    {
        var missions = (PopPage_MissionAchi)PageMgr.ShowPopPage("PopPage_MissionAchi");
        TestHost.Tap(missions, "Tabs/Tab_Achievement");
        // The tab page is only known after the tap has switched tabs; the step that follows lets
        // it build its rows.
        var page = (PopPage_Achievement)missions.CurrentShownTabPage;
        EngineHost.Step();

        AchievementModelItem row = page.Achievements.GetItem(0);
        // One child per model item shows that the scroll list has bound every row.
        Assert.Equal(page.Achievements.Count, page.scroll.content.childCount);
        Assert.True(row.CanReceiveReward);
        // The second tap checks that a claimed row does not send again: the exact list asserted
        // below allows a single claim.
        TestHost.Tap(page.scroll.content.GetChild(0), "Button_Receive");
        TestHost.Tap(page.scroll.content.GetChild(0), "Button_Receive");

        int marker = _sent.Count;
        MonoSingleton<Server>.Inst.HandRequest("CheckOnline", new object[] { new List<object>() });
        // Waiting until CheckOnline is the last name flushed gives any claims queued earlier the
        // chance to flush first, so a second claim would show up in the array.
        TestHost.StepUntil(() => _sent.Count > marker && _sent[_sent.Count - 1] == "CheckOnline");
        Assert.Equal(new[] { "ReceiveAchievmentReward", "CheckOnline" }, _sent.ToArray());
    }

    // The mission log fills its collect, fight and special panels from the record's slots of those
    // names; the special panel's slot is "PSI".
    [Fact]
    public void TheMissionLogFillsEachPanelFromItsSlotOfTheRecord()
    {
        // Single quotes keep the JSON readable; Replace turns them into double quotes before the
        // response is handled.
        string slot = "{'id':1,'cur':1,'rwd':'JB:100'}";
        MonoSingleton<Server>.Inst.HandResponse(("{'method':'UpdateProfile','data':{'CommonTask':{'slot':{"
            + "'Collect':" + slot + ",'Fight':" + slot + ",'PSI':" + slot + "}}}}").Replace('\'', '"'));

        var page = (PopPage_MissionLog)PageMgr.ShowPopPage("PopPage_MissionLog");

        // All three panels get identical slot data, so the same state 2 and 1/3 progress is
        // expected from each; a panel that found no slot of its name would not match.
        foreach (MissionModel panel in new[] { page.Collect, page.Fight, page.Special })
        {
            Assert.Equal(2, panel.StateId);
            Assert.Equal("1/3", panel.ProgressLabel);
        }
    }

    // The collect panel's claim button claims its finished mission, and the fight panel's
    // replace button, once confirmed, replaces that slot's mission.
    [Fact]
    public void AFinishedMissionIsClaimedAndAnotherReplacedByTheirPanelsButtons()
    {
        // Collect has cur 3 while Fight has cur 1, so only the collect slot holds a finished
        // mission.
        MonoSingleton<Server>.Inst.HandResponse(("{'method':'UpdateProfile','data':{'CommonTask':{'slot':{"
            + "'Collect':{'id':1,'cur':3,'rwd':'JB:100'},'Fight':{'id':1,'cur':1,'rwd':'JB:100'}}}}}").Replace('\'', '"'));
        AbstractPage page = PageMgr.ShowPopPage("PopPage_MissionLog");

        TestHost.Tap(page, "collect/Button_Receive");
        // The queued ReceiveCommonTaskReward request carries the slot name as its only argument.
        Assert.Equal(new object[] { "Collect" }, TestHost.QueuedArgs("ReceiveCommonTaskReward"));
        TestHost.Tap(page, "fight/Button_Replace");
        // The replace button only opens PopPage_ChangeMission; the request is queued by that
        // page's confirm button.
        TestHost.Tap(PageMgr.GetPage("PopPage_ChangeMission", null, false), "Button_Confirm");
        Assert.Equal(new object[] { "Fight" }, TestHost.QueuedArgs("ManualReplaceCommonTask"));
    }

    // A claimable daily gift of a general resource, claimed from its row in the mission log, floats
    // its amount and its score and makes the log wait before its next refresh.
    [Fact]
    public void ClaimingAResourceDailyGiftFromItsRowFloatsItsAmountAndScore()
    {
        // DailyGift is a JSON string holding gift 1 with reward JB:500, st 0 and jf 20; the tips
        // expected below are +500 and +20.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"DailyGift\":"
            + "\"{\\\"gift\\\":{\\\"1\\\":{\\\"rwd\\\":\\\"JB:500\\\",\\\"st\\\":0,\\\"jf\\\":20}}}\"}}");
        // The TextTip goes under the UI parent before the page opens, because the floating amounts
        // are read from its Text children.
        new GameObject("TextTip", typeof(RectTransform)).AddComponent<UIComponent.TextTip>().transform.SetParent(PageMgr.UIParent, false);
        var page = (PopPage_MissionLog)PageMgr.ShowPopPage("PopPage_MissionLog");
        Transform list = page.gift.Find("List");
        // Rows exist only once the page has finished bringing in and filled the list; a tap before
        // that would find no row.
        TestHost.StepUntil(() => page.IsFinishedBringIn && list.childCount > 0);
        Assert.Equal(0f, page.receiveDelay);

        TestHost.Tap(list.GetChild(0), "Button_Receive");

        // The claim sets the wait before the log's next refresh from 0 to 0.8.
        Assert.Equal(0.8f, page.receiveDelay);
        Func<string[]> tips = () => Array.ConvertAll(UIComponent.TextTip.Inst.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text);
        // Tips appear over later frames, so the test steps until there are two texts, then expects
        // the amount first and the score second.
        TestHost.StepUntil(() => tips().Length >= 2);
        Assert.Equal(new[] { "+500", "+20" }, tips());
    }
}
