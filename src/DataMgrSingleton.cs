/*
 * Reads configuration text, either as a TextAsset through Loader or from fixed folders under
 * Application.dataPath, and keeps one lazily created instance per manager type, which the subclass
 * fills in LoadConfig. Inst builds and loads the instance on first access. ManualReload builds the
 * instance if it is absent and then reruns LoadConfig on it, so every reload ends with freshly
 * loaded data.
 */
using System;
using UnityEngine;

public static class ConfigDataHelper
{
    public static string ReadFileContent(string fileName)
    {
        TextAsset textFile=Loader.ConfigLoader(fileName);
        // A missing asset yields null rather than an empty string, so callers must check for null
        // before parsing.
        return null != textFile ? textFile.text : null;
    }

    public static string ReadFileContentFromEditor(string fileName)
    {
        // The file name is appended as given, so any subfolder inside it is resolved under
        // EditorConfigFile.
        System.Text.StringBuilder path = new System.Text.StringBuilder();
        path.Append(Application.dataPath);
        path.Append("/RawResources/EditorConfigFile/");
        path.Append(fileName);
        

        string content = String.Empty;
        content=TextFileHelper.ReadTextFromFileIgnoreSuffix(path.ToString());

        return content;
    }
	
	public static string ReadFileContentFromScriptableConfigFile(string fileName)
	{
		System.Text.StringBuilder path = new System.Text.StringBuilder();
		path.Append(Application.dataPath);
		path.Append("/RawResources/ScriptableConfigFile/");
		path.Append(fileName);
	
	
		string content = String.Empty;
		content=TextFileHelper.ReadTextFromFileIgnoreSuffix(path.ToString());
	
		return content;
	}
}


/// <summary>
/// Each subclass T gets its own _inst, because static fields are per closed generic type; the new()
/// constraint lets Inst construct T.
/// </summary>
public abstract class DataMgrSingleton<T> where T : DataMgrSingleton<T>, new()
{
    private static T _inst;
    protected abstract void LoadConfig();

    protected DataMgrSingleton()
    {
    }

    public static T Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new T();
                _inst.LoadConfig();
            }

            return _inst;
        }
    }

    /// <summary>
    /// Reads the field without creating it, so it can be polled without triggering a config load.
    /// </summary>
    public static bool IsExist
    {
        get { return _inst != null; }
    }

    /// <summary>
    /// Unlike Inst, a new instance here is not loaded on creation; the single ReloadConfig call
    /// below loads it, so it is loaded once rather than twice.
    /// </summary>
    public static void ManualReload()
    {
        if (_inst == null)
        {
            _inst = new T();
        }
        _inst.ReloadConfig();
    }

    public void ReloadConfig()
    {
        LoadConfig();
    }
};
