using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: plays Unity's part for the game's scripts. It points the engine's paths at the
    /// repository's Assets and a scratch folder, starts the backend stand-in on 127.0.0.1, builds
    /// each scene the game loads by name (a GameObject carrying the LevelN script, its serialized
    /// references filled with plain objects), loads Level0 and runs frames.
    /// Usage: dotnet run --project example/Player [frames] [player.json]   (default 300 frames of 1/30 s)
    /// player.json is the backend's record of this account (profile keys, e.g.
    /// stubs/GameServer/SamplePlayer.json), which Login answers; without it Login answers a new player.
    /// </summary>
    public static class Program
    {
        static readonly Assembly Game = Assembly.Load("Assembly-CSharp");

        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
            string player = args.Length > 1 ? File.ReadAllText(args[1]) : null;
            string repo = FindRepository();
            string scratch = Path.Combine(Path.GetTempPath(), "tank-player");
            if (Directory.Exists(scratch))
            {
                Directory.Delete(scratch, true);
            }
            string streaming = Path.Combine(scratch, "StreamingAssets");
            string persistent = Path.Combine(scratch, "persistent");
            Directory.CreateDirectory(persistent);

            using (var backend = new GameServer.BackendServer(player))
            {
                string baseUrl = backend.Start();
                Console.WriteLine("Player: backend stand-in at " + baseUrl);
                CopyAssets(Path.Combine(repo, "Assets", "StreamingAssets"), streaming, baseUrl);

                EngineHost.SetPaths(Path.Combine(repo, "Assets"), streaming, persistent);
                EngineHost.PaceToWallClock = true;
                EngineHost.SceneBuilder = BuildScene;
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
                    Console.WriteLine("Player: frame " + Time.frameCount + ", scene " + scene.name + " loaded (" + mode + ")");
                UnityEngine.SceneManagement.SceneManager.LoadScene("Level0");
                int ran = EngineHost.Run(frames);
                Console.WriteLine("Player: ran " + ran + " frames; active scene "
                    + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "; pages shown: "
                    + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AbstractPage>().Where(page => page.Shown).Select(page => page.name)));
            }
            return 0;
        }

        static string FindRepository()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj")))
            {
                dir = dir.Parent;
            }
            return dir != null ? dir.FullName : Directory.GetCurrentDirectory();
        }

        /// <summary>Copies the shipped streaming assets, pointing every 127.0.0.1 URL at the backend stand-in.</summary>
        static void CopyAssets(string from, string to, string baseUrl)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                {
                    string text = File.ReadAllText(file);
                    File.WriteAllText(target, Regex.Replace(text, @"http://127\.0\.0\.1(:\d+)?/", baseUrl));
                }
                else
                {
                    File.Copy(file, target);
                }
            }
        }

        /// <summary>
        /// Scene LevelN: a canvas (Canvas/UIParent, where the game finds its pages; Level2's also
        /// Canvas/UIParentTutorial, where the garage guide goes), an EventSystem beside it and a
        /// GameObject carrying the LevelN script, woken last; other scenes (terrains) load empty.
        /// </summary>
        public static bool BuildScene(string name)
        {
            Type script = Game.GetType(name);
            if (script == null || !typeof(MonoBehaviour).IsAssignableFrom(script) || !name.StartsWith("Level"))
            {
                return false;
            }
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            var level = new GameObject(name);
            Fill(level.AddComponent(script), UINode("UIParent", canvas.transform));
            if (name == "Level2")
            {
                UINode("UIParentTutorial", canvas.transform);
            }
            level.transform.SetAsLastSibling();
            return true;
        }

        /// <summary>
        /// Fills the serialized references that a scene or prefab script declares and leaves empty:
        /// CanvasTrans and UIParent with the UI parent, another Transform with a UI node beside it,
        /// a field named *Prefab with a prefab carrying its type, any other component with a scene
        /// object whose own references are filled once more the same way (a Text gets a font, as in
        /// the editor).
        /// </summary>
        static void Fill(Component owner, Transform uiParent, int depth = 0)
        {
            foreach (FieldInfo field in SerializedFields(owner.GetType()))
            {
                if (!typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract
                    || field.GetValue(owner) as Component != null)
                {
                    continue;
                }
                Component value;
                if (field.FieldType == typeof(Transform))
                {
                    value = field.Name == "CanvasTrans" || field.Name == "UIParent" ? uiParent : UINode(field.Name, uiParent.parent);
                }
                else if (field.Name.EndsWith("Prefab"))
                {
                    value = Prefab(field.FieldType, uiParent);
                }
                else
                {
                    value = new GameObject(field.FieldType.Name).AddComponent(field.FieldType);
                    if (value is UnityEngine.UI.Text text)
                    {
                        text.font = new Font("Arial");
                    }
                    if (depth == 0)
                    {
                        Fill(value, uiParent, 1);
                    }
                }
                field.SetValue(owner, value);
            }
        }

        static Transform UINode(string name, Transform parent)
        {
            var node = new GameObject(name, typeof(RectTransform));
            node.transform.SetParent(parent, false);
            return node.transform;
        }

        /// <summary>A prefab asset carrying <paramref name="type"/> (the Photon prefab also carries PhotonConnect).</summary>
        static Component Prefab(Type type, Transform uiParent)
        {
            GameObject prefab = Resources.Load<GameObject>(type.Name);
            Component component = prefab.GetComponent(type) ?? prefab.AddComponent(type);
            Type photonConnect = Game.GetType("PhotonConnect");
            if (type.Name == "TankPhotonPlugin" && photonConnect != null && prefab.GetComponent(photonConnect) == null)
            {
                prefab.AddComponent(photonConnect);
            }
            Fill(component, uiParent);
            return component;
        }

        static System.Collections.Generic.IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.GetCustomAttributes(typeof(SerializeField), true).Any()))
                    {
                        yield return field;
                    }
                }
            }
        }
    }
}
