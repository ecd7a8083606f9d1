/*
 * Runs Lua text received as CLI jobs in one long-lived xLua environment and returns the chunk's
 * return values, one per line, or the error message. Each run is prefixed with a block of local
 * aliases for engine types. When CacheLocalVariable is on, every top-level local statement
 * remembered from earlier jobs is added as well, so names declared in one command are visible in
 * the next. Update ticks the environment about once a second, and OnDestroy disposes it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CLI;
using XLua;
using System.Text;
using UnityEngine.Networking;
using System.Linq;

public class CLILuaDebug : CLIDebug
{
    /// <summary>
    /// The listed types carry xLua's ReflectionUse attribute for access by reflection.
    /// </summary>
    public static class XLuaConfig
    {
        [ReflectionUse]
        public static List<Type> ReflectionUse = new List<Type>
        {
            typeof(UnityEngine.Application),
            typeof(UnityEngine.Camera),
            typeof(UnityEngine.SystemInfo),
            typeof(UnityEngine.Rigidbody),
            typeof(UnityEngine.Component),
            typeof(UnityEngine.Transform),
            typeof(UnityEngine.Screen),
            typeof(UnityEngine.Time),
            typeof(UnityEngine.Vector2),
            typeof(UnityEngine.Vector3),
            typeof(UnityEngine.Mathf),
            typeof(UnityEngine.Quaternion),
            typeof(UnityEngine.Color),
            typeof(UnityEngine.Color32),
            typeof(UnityEngine.Collider),
            typeof(UnityEngine.Collision),
            typeof(UnityEngine.ColorUtility),
            typeof(UnityEngine.Ray),
            typeof(UnityEngine.Rect),
            typeof(UnityEngine.Resolution),
            typeof(UnityEngine.Resources),
            typeof(UnityEngine.Debug),
            typeof(UnityEngine.GL),
            typeof(UnityEngine.Handheld),
            typeof(UnityEngine.Graphics),
            typeof(UnityEngine.Font),
            typeof(UnityEngine.JsonUtility),
            typeof(UnityEngine.Keyframe),
            typeof(UnityEngine.Physics),
            typeof(UnityEngine.PlayerPrefs),
            typeof(UnityEngine.Random),
            typeof(UnityEngine.WWW),
            typeof(UnityEngine.Networking.UnityWebRequest),
            typeof(UnityEngine.Light),
            typeof(UnityEngine.LightShadows),
            typeof(UnityEngine.SleepTimeout),
            typeof(UnityEngine.Space),
            typeof(UnityEngine.QualitySettings),
            typeof(UnityEngine.RenderSettings),
            typeof(UnityEngine.FogMode),
            typeof(UnityEngine.LightmapData),
            typeof(UnityEngine.LightmapSettings),
            typeof(UnityEngine.Animation),
            typeof(UnityEngine.AnimationCurve),
            typeof(UnityEngine.RuntimeAnimatorController)
        };
    }

    /// <summary>
    /// 导入 XLua 提供的类型
    /// </summary>
    private const string BuildIn =
@"
local NetworkReachability = CS.UnityEngine.NetworkReachability;
local Application = CS.UnityEngine.Application;
local SystemInfo = CS.UnityEngine.SystemInfo;
local Camera = CS.UnityEngine.Camera;
local ColorUtility = CS.UnityEngine.ColorUtility;
local Component = CS.UnityEngine.Component;
local Debug = CS.UnityEngine.Debug;
local GameObject = CS.UnityEngine.GameObject;
local RenderSettings = CS.UnityEngine.RenderSettings;
local QualitySettings = CS.UnityEngine.QualitySettings;
local MeshFilter = CS.UnityEngine.MeshFilter;
local Screen = CS.UnityEngine.Screen;
local SleepTimeout = CS.UnityEngine.SleepTimeout;
local Input = CS.UnityEngine.Input;
local LayerMask = CS.UnityEngine.LayerMask;
local Light = CS.UnityEngine.Light;
local Vector3 = CS.UnityEngine.Vector3;
local Quaternion = CS.UnityEngine.Quaternion;
local Matrix4x4 = CS.UnityEngine.Matrix4x4;
local Bounds = CS.UnityEngine.Bounds;
local Mathf = CS.UnityEngine.Mathf;
local AnimationCurve = CS.UnityEngine.AnimationCurve;
local Mesh = CS.UnityEngine.Mesh;
local PlayerPrefs = CS.UnityEngine.PlayerPrefs;
local Random = CS.UnityEngine.Random;
local GraphicsSettings = CS.UnityEngine.Rendering.GraphicsSettings;
local Resources = CS.UnityEngine.Resources;
local Shader = CS.UnityEngine.Shader;
local Material = CS.UnityEngine.Material;
local Time = CS.UnityEngine.Time;
local Object = CS.UnityEngine.Object;
local Scene = CS.UnityEngine.SceneManagement.Scene;
local SceneManager = CS.UnityEngine.SceneManagement.SceneManager;
local SceneUtility = CS.UnityEngine.SceneManagement.SceneUtility;
local Transform = CS.UnityEngine.Transform;
local RectTransform = CS.UnityEngine.RectTransform;
local Physics = CS.UnityEngine.Physics;
local Rigidbody = CS.UnityEngine.Rigidbody;
local Collider = CS.UnityEngine.Collider;
local BoxCollider = CS.UnityEngine.BoxCollider;
local SphereCollider = CS.UnityEngine.SphereCollider;
local MeshCollider = CS.UnityEngine.MeshCollider;
local RaycastHit = CS.UnityEngine.RaycastHit;
local Font = CS.UnityEngine.Font;
local RectTransformUtility = CS.UnityEngine.RectTransformUtility;
local JsonUtility = CS.UnityEngine.JsonUtility;
local Space = CS.UnityEngine.Space;
local RuntimePlatform = CS.UnityEngine.RuntimePlatform;
local SystemLanguage = CS.UnityEngine.SystemLanguage;
local LogType = CS.UnityEngine.LogType;
local Color = CS.UnityEngine.Color;
local Color32 = CS.UnityEngine.Color32;
local Resolution = CS.UnityEngine.Resolution;
local QualityLevel = CS.UnityEngine.QualityLevel;
local KeyCode = CS.UnityEngine.KeyCode;
local RangeInt = CS.UnityEngine.RangeInt;
local Ray = CS.UnityEngine.Ray;
local Rect = CS.UnityEngine.Rect;
local Vector2 = CS.UnityEngine.Vector2;
local Vector4 = CS.UnityEngine.Vector4;
local Logger = CS.UnityEngine.Logger;

local Android = CS.Android;
local AndroidPrefs = CS.AndroidPrefs;
local Identifys = CS.Identifys;
            ";
    /// <summary>
    /// When true, top-level local statements of successful jobs are remembered and replayed ahead
    /// of later jobs.
    /// </summary>
    public bool CacheLocalVariable = true;
    /// <summary>
    /// Maps a declared name to the full statement that declared it, so redeclaring a name replaces
    /// its statement. The statement text is run again on every job, so its right side is evaluated
    /// anew each time and no old value is kept.
    /// </summary>
    readonly Dictionary<string, string> _cachedLocalVariables = new Dictionary<string, string>();
    /// <summary>
    /// Created on the first job and kept until OnDestroy.
    /// </summary>
    private LuaEnv _luaenv;
    public TextAsset TextAsset;
    [TextArea(40, 40)]
    public string LuaScript;
    /// <summary>
    /// Seconds between Tick calls; _timeLeft counts down from it.
    /// </summary>
    private const float UpdateInterval = 1f;
    private float _timeLeft = 0;

    protected override Result ExecuteJob(Job job)
    {
        // Created lazily, so no environment exists until a job arrives.
        if (_luaenv == null)
        {
            _luaenv = new LuaEnv();
        }
        try
        {
            StringBuilder script = new StringBuilder();
            script.Append(BuildIn);
            if (CacheLocalVariable)
            {
                foreach (string statement in _cachedLocalVariables.Values)
                {
                    script.Append(statement);
                    // Each cached statement gets its own line, so two of them never run together
                    // on one line.
                    script.Append("\n");
                }
            }
            // Job text comes last so it can use every alias and cached local, and its own locals
            // may shadow them. All these locals share one chunk, which Lua limits to 200 active
            // locals.
            script.Append(job.Data);
            // A Lua error surfaces as an exception caught below, which also skips the caching
            // step, so only jobs that ran without error add locals.
            var result = _luaenv.DoString(script.ToString(), "chunk");
            StringBuilder sb = new StringBuilder();
            if (result != null)
            {
                // Each returned value is appended with its own newline; a chunk returning nothing
                // gives an empty string.
                foreach (var i in result)
                {
                    sb.Append(i);
                    sb.Append("\n");
                }
            }
            if (CacheLocalVariable)
            {
                // Only lines starting with a non-space character count as top level, so indented
                // locals inside functions or blocks are not cached. Each kept line is then split
                // on ';'.
                string[] statements = job.Data.Split('\n')
                    .Where(line => line.Length > 0 && !char.IsWhiteSpace(line[0]))
                    .SelectMany(line => line.Split(';')).ToArray();
                var localVariables = statements.Select(statement => statement.Trim()).Where(str => str.StartsWith("local "));
                foreach (string local in localVariables)
                {
                    // Splits at the first '=' only, so "local s = a == b" keeps "a == b" whole.
                    // Declarations with no '=', such as "local f", fail the length check and are
                    // skipped.
                    string[] assign = local.Split(new[] { '=' }, 2);
                    // The statement is compiled alone before caching. A fragment that only made
                    // sense inside a larger construct is then not replayed into every later job.
                    if (assign != null && assign.Length == 2 && Compiles(local))
                    {
                        // For "local a = 5; print(a)", the cached statement is "local a = 5" under
                        // the key "a". A multiple assignment gives a key such as "a, b".
                        string variable = assign[0].Replace("local", string.Empty).Trim();
                        _cachedLocalVariables[variable] = local;
                    }
                }
            }
            return Result.Success(sb.ToString());
        }
        catch (Exception e)
        {
            return Result.Error(e.Message);
        }
    }


    private bool Compiles(string statement)
    {
        try
        {
            // LoadString only compiles the text, and the using block disposes the returned
            // function without calling it, so nothing runs. Undefined globals still compile,
            // because Lua resolves them at run time.
            using (_luaenv.LoadString(statement)) { }
            return true;
        }
        catch (LuaException)
        {
            return false;
        }
    }

    public void ClearCache()
    {
        // Later jobs then get only the built-in aliases.
        _cachedLocalVariables.Clear();
    }

    /// <summary>
    /// Counts down frame time and calls Tick at most once per interval. The timer resets even when
    /// no environment exists yet.
    /// </summary>
    void Update()
    {
        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0)
        {
            if (_luaenv != null)
            {
                _luaenv.Tick();
            }
            _timeLeft = UpdateInterval;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Disposes only if a job ever created the environment.
        if (_luaenv != null)
        {
            _luaenv.Dispose();
        }
    }

    
}
