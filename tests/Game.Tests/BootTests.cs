using System;
using System.Diagnostics;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class BootTests : IDisposable
{
    private readonly string _root = Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N"));
    private readonly BackendServer _backend = new BackendServer();

    public BootTests()
    {
        EngineHost.Reset();
        string baseUrl = _backend.Start();
        string assets = Path.Combine(RepoRoot(), "Assets");
        string shipped = Path.Combine(assets, "StreamingAssets");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(_root, "streaming", Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, File.ReadAllText(file).Replace("http://127.0.0.1:0/", baseUrl));
        }
        EngineHost.SetPaths(assets, Path.Combine(_root, "streaming"), Path.Combine(_root, "persistent"));
        EngineHost.SceneBuilder = name =>
        {
            if (name != "Level0")
            {
                return false;
            }
            var level = new GameObject("Level0");
            level.AddComponent<UIBinding.RootModelView>();
            level.AddComponent<Level0>().CanvasTrans = new GameObject("Canvas").transform;
            return true;
        };
    }

    public void Dispose()
    {
        _backend.Stop();
        var unload = ABManager.Unload();
        while (unload.MoveNext())
        {
        }
        EngineHost.Reset();
        Directory.Delete(_root, true);
    }

    [Fact]
    public void Level0SyncsTheAssetsAsksTheUpdateServerAndLoadsLevel1()
    {
        SceneManager.LoadScene("Level0");

        var clock = Stopwatch.StartNew();
        while (SceneManager.GetActiveScene().name != "Level1")
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "Level1 not reached within 20 s");
            EngineHost.Step();
            System.Threading.Thread.Sleep(2);
        }

        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Android", "encrypted", "scriptableconfig", "AppUpdateSettings.json")));
        Assert.True(ABManager.Loaded);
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
}
