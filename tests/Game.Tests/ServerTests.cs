using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using GameServer;
using Messegers;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ServerTests : IDisposable
{
    private readonly string _root = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
    private readonly BackendServer _backend = new BackendServer();

    public ServerTests()
    {
        EngineHost.Reset();
        EngineHost.SetPaths(Path.Combine(RepoRoot(), "Assets"), Path.Combine(_root, "streaming"), Path.Combine(_root, "persistent"));
        Run(ABManager.Unload());
        string baseUrl = _backend.Start();
        string folder = Path.Combine(Application.persistentDataPath, "Android", "encrypted", "scriptableconfig");
        Directory.CreateDirectory(folder);
        foreach (string shipped in Directory.GetFiles(Path.Combine(RepoRoot(), "Assets", "StreamingAssets", "Android", "encrypted", "scriptableconfig")))
        {
            File.WriteAllText(Path.Combine(folder, Path.GetFileName(shipped)), File.ReadAllText(shipped).Replace("http://127.0.0.1:0/", baseUrl));
        }
        ABManager.Initialize();
        Run(UnityEngine.Object.FindObjectOfType<ABManager>().LoadAllAssetbundles());
        Identifys.UserId = "7007";
    }

    public void Dispose()
    {
        _backend.Stop();
        Run(ABManager.Unload());
        EngineHost.Reset();
        Directory.Delete(_root, true);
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
            StepUntil(() => updated);
        }
        finally
        {
            Messenger.RemoveListener("UserProfileUpdate", listener);
        }

        Assert.Equal(7007, UserProfile.Inst.id);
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
            StepUntil(() => failed);
        }
        finally
        {
            Messenger.RemoveListener("OccurError", listener);
        }
    }

    private static void StepUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "no reply within 10 s");
            EngineHost.Step();
            System.Threading.Thread.Sleep(5);
        }
    }

    private static string RepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }

    private static void Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
        }
    }
}
