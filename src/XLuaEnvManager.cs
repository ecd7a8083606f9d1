using System;
using UnityEngine;
using XLua;

/// <summary>
/// Owns the Lua environment of the hot fixes. LoadMainSctipt runs the "main" script of the script
/// bundle, which can require the bundle's other scripts, and binds the Lua functions of FuncMgr.
/// While disabled (in battle) the environment is not ticked.
/// </summary>
public class XLuaEnvManager : MonoSingleton<XLuaEnvManager>
{
    private const string MainScript = "main";

    private LuaEnv _luaEnv;

    public LuaFuncMgr FuncMgr { get; private set; }

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected override void Release()
    {
        Unload();
    }

    public void LoadMainSctipt()
    {
        Unload();
        _luaEnv = new LuaEnv();
        _luaEnv.AddLoader(LoadScript);
        TextAsset main = Loader.LuaLoader(MainScript);
        if (main != null)
        {
            try
            {
                _luaEnv.DoString(main.text, MainScript);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        else
        {
            Debug.LogWarning("Lua script missing: " + MainScript);
        }
        FuncMgr = new LuaFuncMgr(_luaEnv);
    }

    private static byte[] LoadScript(ref string filepath)
    {
        TextAsset script = Loader.LuaLoader(filepath);
        return script != null ? script.bytes : null;
    }

    public void Unload()
    {
        FuncMgr = null;
        if (_luaEnv != null)
        {
            _luaEnv.Dispose();
            _luaEnv = null;
        }
    }

    private void Update()
    {
        if (_luaEnv != null)
        {
            _luaEnv.Tick();
        }
    }
}
