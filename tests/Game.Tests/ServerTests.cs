/*
 * Sends requests through Server to a local BackendServer started for each test and checks the
 * replies: Login fills UserProfile and broadcasts UserProfileUpdate, and an unknown method raises
 * OccurError. The constructor starts the backend, copies the shipped scriptable configs, loads
 * bundles and sets user id 7007, which the login reply must echo.
 */
using System;
using System.IO;
using GameServer;
using Messegers;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ServerTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();

    public ServerTests()
    {
        TestHost.CopyShipped("Android/encrypted/scriptableconfig", Application.persistentDataPath, _backend.Start());
        TestHost.LoadBundles();
        Identifys.UserId = "7007";
    }

    public void Dispose()
    {
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void LoginReplyFillsTheUserProfileAndIsBroadcast()
    {
        bool updated = false;
        Callback listener = () => updated = true;
        Messenger.AddListener("UserProfileUpdate", listener);
        try
        {
            MonoSingleton<Server>.Inst.HandRequest("Login");
            TestHost.StepUntil(() => updated);
        }
        finally
        {
            Messenger.RemoveListener("UserProfileUpdate", listener);
        }

        Assert.Equal(7007, UserProfile.Inst.id);
        // Request.Running is false once the reply has been handled, so no call is left in flight.
        Assert.False(MonoSingleton<Request>.Inst.Running);
    }

    [Fact]
    public void AMethodTheServerDoesNotKnowEndsInOccurError()
    {
        bool failed = false;
        Callback listener = () => failed = true;
        Messenger.AddListener("OccurError", listener);
        try
        {
            MonoSingleton<Server>.Inst.HandRequest("NoSuchMethod", 1);
            // The only check is that OccurError fires while StepUntil steps the engine.
            TestHost.StepUntil(() => failed);
        }
        finally
        {
            Messenger.RemoveListener("OccurError", listener);
        }
    }
}
