using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// What each player level unlocks, read from "unlockLimit": a JSON list of objects with "level",
/// "modules", "icon", "tips", "bkg" and language key "key". The store, events and social entries
/// are the ones at the unlock levels of MiscCfgData.
/// </summary>
public class UnlockLimitData : IUnlockLimitData, ICfgData
{
    private readonly Dictionary<int, LockModule> _modules = new Dictionary<int, LockModule>();

    public void LoadConfig()
    {
        _modules.Clear();
        List<object> elements = Json.Deserialize(ConfigDataHelper.ReadFileContent("unlockLimit")) as List<object>;
        foreach (var element in elements)
        {
            var dic = element as Dictionary<string, object>;
            var module = new LockModule(DataUtil.TryGetInt(dic, "level", 0),
                DataUtil.TryGetString(dic, "modules", string.Empty),
                DataUtil.TryGetString(dic, "icon", string.Empty),
                DataUtil.TryGetString(dic, "tips", string.Empty),
                DataUtil.TryGetString(dic, "bkg", string.Empty),
                DataUtil.TryGetString(dic, "key", string.Empty));
            _modules[module.level] = module;
        }
    }

    public Dictionary<int, LockModule> GetLockModuelDictionary()
    {
        return _modules;
    }

    public LockModule GetStoreLockModule()
    {
        return GetLockModule(CfgDataCollection.GetMiscCfgData().UnlockStoreLimit);
    }

    public LockModule GetEventsLockModule()
    {
        return GetLockModule(CfgDataCollection.GetMiscCfgData().UnlockEventsLimit);
    }

    public LockModule GetSocialLockModule()
    {
        return GetLockModule(CfgDataCollection.GetMiscCfgData().UnlockSocialLimit);
    }

    /// <summary>
    /// Returns null when nothing unlocks at that level.
    /// </summary>
    private LockModule GetLockModule(int level)
    {
        LockModule module;
        _modules.TryGetValue(level, out module);
        return module;
    }
}
