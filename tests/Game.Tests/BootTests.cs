/*
 * Runs the real start from Level0 against a local BackendServer. The constructor copies the
 * shipped files into the streaming assets, using what the backend's Start returns. It also
 * installs a SceneBuilder that makes Level0 from a RootModelView and a Level0 component with a
 * bare canvas. StepUntilLevel1 loads Level0 and steps frames until Level1 is active, failing after
 * 20 s. Dispose stops the backend before the engine.
 */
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
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();

    public BootTests()
    {
        TestHost.CopyShipped(string.Empty, Application.streamingAssetsPath, _backend.Start());
        EngineHost.SceneBuilder = name =>
        {
            // The builder returns false for any other scene name, so it only makes Level0.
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
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void Level0SyncsTheAssetsAsksTheUpdateServerAndLoadsLevel1()
    {
        StepUntilLevel1();

        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Android", "encrypted", "scriptableconfig", "AppUpdateSettings.json")));
        Assert.True(ABManager.Loaded);
    }

    // An archive that fails to unpack is logged and the start still goes on to Level1.
    [Fact]
    public void AnArchiveThatFailsToUnpackDoesNotStopTheStart()
    {
        // Every streaming asset is mirrored into persistent data; File.Copy throws if a target
        // file already exists.
        foreach (string file in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(Application.persistentDataPath, Path.GetRelativePath(Application.streamingAssetsPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "CompressedAssets"), "not a zip");
        // The synced flag is set as after an earlier start, and the non-zip file named
        // CompressedAssets is in place.
        PlayerPrefs.SetInt("StreamingAssetsSynced", 1);
        StepUntilLevel1();
    }

    /// <summary>Loads Level0 and runs frames until the start has gone on to Level1.</summary>
    private static void StepUntilLevel1()
    {
        SceneManager.LoadScene("Level0");
        var clock = Stopwatch.StartNew();
        while (SceneManager.GetActiveScene().name != "Level1")
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "Level1 not reached within 20 s");
            EngineHost.Step();
            // A 2 ms sleep between frames gives background work time to progress.
            System.Threading.Thread.Sleep(2);
        }
    }
}
