using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine set-up the tests share: a fresh engine over a temporary folder, coroutines run to
/// their end, and frames stepped until something happens.
/// </summary>
internal static class TestHost
{
    /// <summary>
    /// Resets the engine onto a new temporary folder (data, streaming and persistent paths below
    /// it, or the given data path) with no bundle loaded; returns the folder.
    /// </summary>
    public static string StartEngine(string dataPath = null)
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        EngineHost.SetPaths(dataPath ?? Path.Combine(root, "data"), Path.Combine(root, "streaming"), Path.Combine(root, "persistent"));
        Run(ABManager.Unload());
        return root;
    }

    public static void StopEngine(string root)
    {
        Run(ABManager.Unload());
        EngineHost.Reset();
        Directory.Delete(root, true);
    }

    /// <summary>
    /// Loads the bundles found under the persistent path, as the game does at start.
    /// </summary>
    public static void LoadBundles()
    {
        ABManager.Initialize();
        Run(UnityEngine.Object.FindObjectOfType<ABManager>().LoadAllAssetbundles());
    }

    public static void Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
        }
    }

    public static void StepSeconds(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            EngineHost.Step();
        }
    }

    public static void StepUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "not reached within 10 s");
            EngineHost.Step();
            System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Leaves Photon with the engine reset, so the disconnect is not heard by the test's objects.
    /// </summary>
    public static void DisconnectPhoton()
    {
        EngineHost.Reset();
        PhotonNetwork.Disconnect();
        EngineHost.Step();
        EngineHost.Step();
    }

    /// <summary>
    /// Copies the shipped assets below Assets/StreamingAssets/folder to the same place below
    /// targetRoot; with a baseUrl, the backend's placeholder address in them points at it.
    /// </summary>
    public static void CopyShipped(string folder, string targetRoot, string baseUrl = null)
    {
        string shipped = Path.Combine(RepoRoot(), "Assets", "StreamingAssets", folder);
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(targetRoot, folder, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (baseUrl == null)
            {
                File.Copy(file, target);
            }
            else
            {
                File.WriteAllText(target, File.ReadAllText(file).Replace("http://127.0.0.1:0/", baseUrl));
            }
        }
    }

    /// <summary>
    /// Writes an asset into a bundle folder under the persistent path (bundle as "encrypted/configfile").
    /// </summary>
    public static void WriteAsset(string bundle, string name, string text)
    {
        string folder = Path.Combine(Application.persistentDataPath, AppSettings.GetPlatform(), bundle);
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, name), text);
    }

    /// <summary>
    /// Installs the shipped server settings pointed at the backend at baseUrl, as CopyShipped
    /// points the whole copy.
    /// </summary>
    public static void UseBackend(string baseUrl)
    {
        string shipped = Path.Combine(RepoRoot(), "Assets", "StreamingAssets", "Android", "encrypted", "scriptableconfig", "ServerConfig.json");
        WriteAsset("encrypted/scriptableconfig", "ServerConfig.json", File.ReadAllText(shipped).Replace("http://127.0.0.1:0/", baseUrl));
    }

    /// <summary>
    /// Pages go under Canvas/UIParent, with an EventSystem beside the canvas, and load from the
    /// shipped ui/prefabs bundle, as in the game.
    /// </summary>
    public static void ShowPagesFromShippedViews()
    {
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        PageMgr.UIParent = new GameObject("UIParent", typeof(RectTransform)).transform;
        PageMgr.UIParent.SetParent(canvas, false);
        PageMgr.PageLoader = Loader.UIPrefabLoader;
    }

    /// <summary>
    /// Taps the button at the path under the view, as a finger does: a press, a release and a
    /// click, each of which the button ignores when it is inactive or not interactable. A finger
    /// presses only a button that is shown: active in the hierarchy, its graphic drawn.
    /// </summary>
    public static void Tap(Component view, string path)
    {
        Assert.True(CanTap(view, path), "no shown button " + path + " in " + view.name);
        var button = (path.Length == 0 ? view.transform : view.transform.Find(path)).GetComponent<UnityEngine.UI.Button>();
        var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        button.OnPointerDown(pointer);
        button.OnPointerUp(pointer);
        button.OnPointerClick(pointer);
    }

    public static bool CanTap(Component view, string path)
    {
        Transform node = path.Length == 0 ? view.transform : view.transform.Find(path);
        var button = node == null ? null : node.GetComponent<UnityEngine.UI.Button>();
        if (button == null || !button.gameObject.activeInHierarchy)
        {
            return false;
        }
        var graphic = button.targetGraphic != null ? button.targetGraphic : button.GetComponent<UnityEngine.UI.Graphic>();
        return graphic == null || graphic.IsActive();
    }

    /// <summary>
    /// The battle scene's console: its systems beside it (the fire control with its shot spread
    /// curve) and the view's camera rig (pivot, camera parent, camera with its cull distances)
    /// below it.
    /// </summary>
    public static TankConsole BuildConsoleRig()
    {
        var go = new GameObject("TankConsole");
        Transform camera = new GameObject("Camera", typeof(Camera), typeof(CamLayerCullDistances)).transform;
        camera.SetParent(new GameObject("CameraParent").transform, false);
        camera.parent.SetParent(new GameObject("Pivot").transform, false);
        camera.parent.parent.SetParent(go.transform, false);
        TankSystem[] systems =
        {
            go.AddComponent<TankControlSystem>(), go.AddComponent<TankViewSystem>(), go.AddComponent<TankTargetingSystem>(),
            go.AddComponent<TankFireCalibrateSystem>(), go.AddComponent<TankFireControlSystem>()
        };
        ((TankFireControlSystem)systems[4]).Curve = AnimationCurve.Linear(0f, 0f, 1f, 3f);
        var console = go.AddComponent<TankConsole>();
        foreach (var system in systems)
        {
            system.Console = console;
        }
        return console;
    }

    /// <summary>
    /// Connects the team chat client of the player with the id, as Level1 does with its AV prefab.
    /// </summary>
    public static void ConnectChatClient(int id)
    {
        GameObject avPrefab = Resources.Load<GameObject>("AV");
        AV av = avPrefab.GetComponent<AV>() ?? avPrefab.AddComponent<AV>();
        GameObject realtimePrefab = Resources.Load<GameObject>("AVRealtimeBehavior");
        av.AVPrefab = realtimePrefab.GetComponent<LeanCloud.Realtime.AVRealtimeBehavior>() ?? realtimePrefab.AddComponent<LeanCloud.Realtime.AVRealtimeBehavior>();
        UnityEngine.Object.Instantiate(av);
        AV.CreatClient(id);
        StepUntil(() => AV.Connected);
    }

    /// <summary>
    /// The arguments of the call to the method, stepping frames until it is queued for the backend.
    /// </summary>
    public static object[] QueuedArgs(string method)
    {
        var calls = (System.Collections.Generic.Queue<System.Collections.Generic.Dictionary<string, object>>)typeof(Request)
            .GetField("_calls", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MonoSingleton<Request>.Inst);
        System.Collections.Generic.Dictionary<string, object> call = null;
        StepUntil(() => (call = System.Linq.Enumerable.LastOrDefault(calls, c => (string)c["method"] == method)) != null);
        return (object[])call["args"];
    }

    /// <summary>
    /// Drops a plain singleton that the game makes once a run around engine objects, so this
    /// test's run makes its own.
    /// </summary>
    public static void ResetSingleton<T>() where T : Singleton<T>, new()
    {
        typeof(Singleton<T>).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static string RepoRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }
}
