/*
 * Checks that the Lua main script is read from the encrypted/script bundle and that
 * FuncMgr.CalcMedal calls its CalcMedal global. It also checks that a script which fails to parse
 * is logged and leaves CalcMedal returning 0. Each test writes main.lua, reloads bundles and loads
 * the script through LoadMainScript, and Dispose unloads the Lua environment before stopping the
 * engine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LuaTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine();

    public void Dispose()
    {
        XLuaEnvManager.Inst.Unload();
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void CalcMedalAnswersWithTheLuaGlobalOfTheMainScript()
    {
        LoadMainScript("function CalcMedal(result, mine, theirs) return result * 10 + math.floor(theirs - mine) end");

        // 2 * 10 + floor(15.5 - 10) = 20 + 5 = 25.
        Assert.Equal(25, XLuaEnvManager.Inst.FuncMgr.CalcMedal(2, 10f, 15.5f));
    }

    [Fact]
    public void MainScriptWithSyntaxErrorIsLoggedAndBindsNothing()
    {
        var errors = new List<string>();
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(condition);
        };

        LoadMainScript("function CalcMedal(result");

        Assert.Contains(errors, error => error.Contains("[string \"main\"]:1:"));
        Assert.Equal(0, XLuaEnvManager.Inst.FuncMgr.CalcMedal(2, 10f, 15.5f));
    }

    private static void LoadMainScript(string chunk)
    {
        TestHost.WriteAsset("encrypted/script", "main.lua", chunk);
        TestHost.LoadBundles();
        XLuaEnvManager.Inst.LoadMainSctipt();
    }
}
