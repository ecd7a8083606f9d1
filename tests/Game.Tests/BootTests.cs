/*
 * These tests start the engine over the repo's Assets folder with a local BackendServer, copy the
 * shipped files into streaming assets, and build the Level0 scene by hand. Each test loads Level0
 * and steps frames until Level1 is active. Then it checks what the start left behind, including
 * the synced config file, the loaded bundles, and a patched bundle. Dispose stops the backend
 * before the engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class BootTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the engine is up before files are
    /// copied; _root is what StopEngine later receives.
    /// </summary>
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();

    public BootTests()
    {
        TestHost.CopyShipped(string.Empty, Application.streamingAssetsPath, _backend.Start());
        // Only "Level0" is built: a GameObject with a RootModelView and a Level0 whose CanvasTrans
        // is a new "Canvas"; any other name returns false.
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
        // This test has no assertions of its own; it passes if StepUntilLevel1 reaches Level1
        // within 20 seconds.
        CopyStreamingAssetsToPersistentData();
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "CompressedAssets"), "not a zip");
        StepUntilLevel1();
    }

    // A patch from the update server for an installed bundle whose name has an underscore reads
    // and replaces that file, though its key flattens the path with underscores too.
    [Fact]
    public void AnUpdatedBundleWithAnUnderscoreInItsNamePatchesTheInstalledFile()
    {
        CopyStreamingAssetsToPersistentData();
        string installed = Path.Combine(Application.persistentDataPath, "Android", "ui", "my_bundle.ab");
        File.WriteAllText(installed, UpdateTests.Old);
        // The patch sits in the temporary cache under the flattened key, while the target is at
        // Android/ui/my_bundle.ab.
        File.WriteAllBytes(Path.Combine(Application.temporaryCachePath, "Android_ui_my_bundle.ab"), Convert.FromBase64String(UpdateTests.Patch));
        string newSha1 = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.ASCII.GetBytes(UpdateTests.New)));
        // Reflection sets the private _downloadList on the scene's AppUpdateMgr right after Level0
        // loads and before any frame runs. The list has one patch entry carrying the expected
        // hash, which is uppercase hex SHA-1 of the ASCII new text.
        StepUntilLevel1(() => typeof(AppUpdateMgr).GetField("_downloadList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(UnityEngine.Object.FindObjectOfType<AppUpdateMgr>(), new Dictionary<string, object>
            {
                ["Android_ui_my_bundle.ab"] = new Dictionary<string, object> { ["patch"] = true, ["newSha1"] = newSha1 },
            }));

        Assert.Equal(UpdateTests.New, File.ReadAllText(installed));
        // If the key were split at every underscore, the path would become
        // Android/ui/my/bundle.ab; no "my" folder may appear.
        Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "Android", "ui", "my")));
    }

    private static void CopyStreamingAssetsToPersistentData()
    {
        foreach (string file in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(Application.persistentDataPath, Path.GetRelativePath(Application.streamingAssetsPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // File.Copy without overwrite throws if a target exists, so this expects a persistent
            // data folder without these files.
            File.Copy(file, target);
        }
        PlayerPrefs.SetInt("StreamingAssetsSynced", 1);
    }

    /// <summary>
    /// Loads Level0, runs the action once the scene is up, and runs frames until the start has
    /// gone on to Level1.
    /// </summary>
    private static void StepUntilLevel1(Action atLevel0 = null)
    {
        SceneManager.LoadScene("Level0");
        atLevel0?.Invoke();
        var clock = Stopwatch.StartNew();
        while (SceneManager.GetActiveScene().name != "Level1")
        {
            // Each pass steps one frame and sleeps 2 ms; after 20 seconds the test fails with this
            // message.
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "Level1 not reached within 20 s");
            EngineHost.Step();
            System.Threading.Thread.Sleep(2);
        }
    }
}
