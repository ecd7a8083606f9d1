using System;
using UnityEngine;

/// <summary>
/// Holds the settings of the current battle as global static state that persists between battles
/// until overwritten.
/// </summary>
public static class BattleSetting
{
    /// <summary>
    /// 游戏模式
    /// </summary>
    public static GameMode GameMode { get; private set; }

    /// <summary>
    /// 活动模式
    /// </summary>
    public static ActMode ActMode { get; private set; }

    /// <summary>
    /// 好友约战
    /// </summary>
    public static bool IsFriendlyBattle { get; private set; }

    /// <summary>
    /// 在线模式
    /// </summary>
    public static bool IsOnlineMode { get; private set; }

    /// <summary>
    /// 训练模式
    /// </summary>
    public static bool IsTraining { get; private set; }

    /// <summary>
    /// 训练关卡
    /// </summary>
    public static int TrainingStage { get; private set; }

    /// <summary>
    /// 战斗设置
    /// </summary>
    /// <param name="gameMode"></param>
    /// <param name="actMode"></param>
    /// <param name="isOnlineMode"></param>
    /// <param name="isFriendlyBattle"></param>
    public static void PrepareBattle(GameMode gameMode, ActMode actMode, bool isOnlineMode = true, bool isFriendlyBattle = false)
    {
        GameMode = gameMode;
        ActMode = actMode;
        IsOnlineMode = isOnlineMode;
        IsFriendlyBattle = isFriendlyBattle;
        // Training flags are read from the tutorial state when the battle is prepared, not passed
        // in by the caller.
        IsTraining = TutorialMgr.Inst.IsInTrainingCamp();        
        TrainingStage = TutorialMgr.Inst.GetTrainingCampStage();
    }

    /// <summary>
    /// 刷新游戏模式
    /// </summary>
    /// <param name="gameMode"></param>
    public static void RefreshGameMode(GameMode gameMode)
    {
        GameMode = gameMode;
    }

    /// <summary>
    /// 刷新活动模式
    /// </summary>
    /// <param name="actMode"></param>
    public static void RefreshActMode(ActMode actMode)
    {
        ActMode = actMode;
    }

    /// <summary>
    /// 刷新好友约战标志
    /// </summary>
    /// <param name="isFriendlyBattle"></param>
    public static void RefreshIsFriendlyBattle(bool isFriendlyBattle)
    {
        IsFriendlyBattle = isFriendlyBattle;
    }

    /// <summary>
    /// 获取运行时限
    /// </summary>
    /// <param name="gameMode"></param>
    /// <param name="isTrainingCamp"></param>
    /// <param name="isFriendlyBattle"></param>
    /// <param name="gameTime"></param>
    /// <param name="overTime"></param>
    public static void GetGameTime(GameMode gameMode, bool isTrainingCamp, bool isFriendlyBattle, out int gameTime, out int overTime)
    {
        // The order matters: a friendly battle takes 240s plus 60s even in Rob mode, and Rob mode
        // takes 120s overtime even in training camp.
        if (isFriendlyBattle)
        {
            gameTime = 240;
            overTime = 60;
        }
        else if (gameMode == GameMode.Rob_3v3)
        {
            gameTime = 240; // 默认240s
            overTime = 120; // 赏金默认120s加时 
        }
        else if (isTrainingCamp)
        {
            gameTime = 180;
            overTime = 60;
        }
        else
        {
            gameTime = 240;
            overTime = 60;
        }
    }

    /// <summary>
    /// 获取随机地形
    /// </summary>
    /// <returns></returns>
    public static TerrainName GetRandomTerrain()
    {
        // The upper bound is exclusive, so only terrain values 1 to 5 are picked.
        return (TerrainName)UnityEngine.Random.Range(1, 6);
    }

    /// <summary>
    /// 获取房间名称
    /// </summary>
    /// <param name="isFriendlyBattle"></param>
    /// <returns></returns>
    public static string GetRoomName(bool isFriendlyBattle)
    {
        // The integer upper bounds are exclusive; friendly rooms get 8 or 9 digit numbers and
        // others 5 to 7 digits, which lets the two kinds differ by length.
        string name = string.Format("TK_{0}", isFriendlyBattle ? UnityEngine.Random.Range(10000001, 999999999) : UnityEngine.Random.Range(10000, 10000000));
       
        // The longest name is 12 characters, so this cut never applies with the current ranges.
        if (name.Length > 20) name = name.Substring(0, 20);
       
        return name;
    }
}
