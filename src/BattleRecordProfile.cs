/*
 * Holds one player's battle-record counters, tutorial flags and training-camp progress, filled
 * from a JSON object string by LoadProfile. LoadProfile parses the text with MiniJSON. If the
 * result is not a string-keyed object, it returns without touching any field, so values from an
 * earlier load remain. Otherwise it overwrites every field from its own key through DataUtil
 * helpers, with 0 as the fallback, and turns three integer keys into booleans. The public
 * properties are plain get/set wrappers over the private fields, so other code can also change the
 * values after loading.
 */
using MiniJSON;
using System.Collections.Generic;
using System.Diagnostics;

public class BattleRecordProfile : IBattleRecordProfile
{
    // 历史最高勋章数
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _MaxMedal;
    // 3v3累计胜场数
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _WinCnt3v3;
    // 参加活动总场次
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _JoinActCnt;
    /// <summary>
    /// This field is filled from the JSON key of the same name, as are the three fields above and
    /// DonateBps below. The DebuggerBrowsable attribute on each backing field hides it from
    /// debugger views, so only the matching property appears.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _ActWinBps;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _DonateBps;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_TotalDamage;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_WinCnt;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_ChestCnt;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_JoinTeam;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_KiLT;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_KiMT;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_KiHT;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _AC_KiTD;

    // TTR_BT 0:未完成对战教学 1:完成对战训练
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _IsFinishBattleTutorial;

    // TTR_GA 0:未完成车库教学 1:完成车库教学
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _IsFinishGarageTutorial;

    // TTR_RN
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _TTR_Rename;

    // TTR_S 训练营完成阶段
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _TrainingCampStage;

    // TTR_TM 训练营完成时间
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _TrainingCampFinishTime;

    // 3v3每日胜利次数
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _DailyWin3v3Cnt;

    /// <summary>
    /// Each property below passes straight through to its backing field, with no validation or
    /// change notification. LoadProfile writes through these setters.
    /// </summary>
    public int MaxMedal
    {
        get
        {
            return this._MaxMedal;
        }
        set
        {
            this._MaxMedal = value;
        }
    }

    public int WinCnt3v3
    {
        get
        {
            return this._WinCnt3v3;
        }
        set
        {
            this._WinCnt3v3 = value;
        }
    }

    public int JoinActCnt
    {
        get
        {
            return this._JoinActCnt;
        }
        set
        {
            this._JoinActCnt = value;
        }
    }

    public int ActWinBps
    {
        get
        {
            return this._ActWinBps;
        }
        set
        {
            this._ActWinBps = value;
        }
    }

    public int DonateBps
    {
        get
        {
            return this._DonateBps;
        }
        set
        {
            this._DonateBps = value;
        }
    }

    public int AC_TotalDamage
    {
        get
        {
            return this._AC_TotalDamage;
        }
        set
        {
            this._AC_TotalDamage = value;
        }
    }

    public int AC_WinCnt
    {
        get
        {
            return this._AC_WinCnt;
        }
        set
        {
            this._AC_WinCnt = value;
        }
    }

    public int AC_ChestCnt
    {
        get
        {
            return this._AC_ChestCnt;
        }
        set
        {
            this._AC_ChestCnt = value;
        }
    }

    public int AC_JoinTeam
    {
        get
        {
            return this._AC_JoinTeam;
        }
        set
        {
            this._AC_JoinTeam = value;
        }
    }

    public int AC_KiLT
    {
        get
        {
            return this._AC_KiLT;
        }
        set
        {
            this._AC_KiLT = value;
        }
    }

    public int AC_KiMT
    {
        get
        {
            return this._AC_KiMT;
        }
        set
        {
            this._AC_KiMT = value;
        }
    }

    public int AC_KiHT
    {
        get
        {
            return this._AC_KiHT;
        }
        set
        {
            this._AC_KiHT = value;
        }
    }

    public int AC_KiTD
    {
        get
        {
            return this._AC_KiTD;
        }
        set
        {
            this._AC_KiTD = value;
        }
    }

    public bool IsFinishBattleTutorial
    {
        get
        {
            return this._IsFinishBattleTutorial;
        }
        set
        {
            this._IsFinishBattleTutorial = value;
        }
    }

    public bool IsFinishGarageTutorial
    {
        get
        {
            return this._IsFinishGarageTutorial;
        }
        set
        {
            this._IsFinishGarageTutorial = value;
        }
    }

    public bool TTR_Rename
    {
        get
        {
            return this._TTR_Rename;
        }
        set
        {
            this._TTR_Rename = value;
        }
    }

    public int TrainingCampStage
    {
        get
        {
            return this._TrainingCampStage;
        }
        set
        {
            this._TrainingCampStage = value;
        }
    }

    public double TrainingCampFinishTime
    {
        get
        {
            return this._TrainingCampFinishTime;
        }
        set
        {
            this._TrainingCampFinishTime = value;
        }
    }

    public int DailyWin3v3Cnt
    {
        get
        {
            return this._DailyWin3v3Cnt;
        }
        set
        {
            this._DailyWin3v3Cnt = value;
        }
    }

    /// <summary>
    /// Reads each value by its exact key, with 0 passed as the fallback. A payload holding only
    /// "MaxMedal" therefore still resets every other stat to its fallback.
    /// </summary>
    public void LoadProfile(string content)
    {
        object obj = Json.Deserialize(content);
        // The as cast gives null when the JSON top level is an array or a scalar, or when the
        // parser returns null; the check below turns that into an early return.
        Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
        if (dictionary == null)
        {
            return;
        }
        this.MaxMedal = DataUtil.TryGetInt(dictionary, "MaxMedal", 0);
        this.WinCnt3v3 = DataUtil.TryGetInt(dictionary, "WinCnt3v3", 0);
        this.JoinActCnt = DataUtil.TryGetInt(dictionary, "JoinActCnt", 0);
        this.ActWinBps = DataUtil.TryGetInt(dictionary, "ActWinBps", 0);
        this.DonateBps = DataUtil.TryGetInt(dictionary, "DonateBps", 0);
        this.AC_TotalDamage = DataUtil.TryGetInt(dictionary, "@TTDmg", 0);
        this.AC_WinCnt = DataUtil.TryGetInt(dictionary, "@WinCnt", 0);
        this.AC_ChestCnt = DataUtil.TryGetInt(dictionary, "@ChestCnt", 0);
        this.AC_JoinTeam = DataUtil.TryGetInt(dictionary, "@JT", 0);
        this.AC_KiLT = DataUtil.TryGetInt(dictionary, "@KiLT", 0);
        this.AC_KiMT = DataUtil.TryGetInt(dictionary, "@KiMT", 0);
        this.AC_KiHT = DataUtil.TryGetInt(dictionary, "@KiHT", 0);
        this.AC_KiTD = DataUtil.TryGetInt(dictionary, "@KiTD", 0);
        // Only a stored value of exactly 1 sets the flag; 0, a missing key, 2 or -1 all give
        // false.
        this.IsFinishBattleTutorial = (DataUtil.TryGetInt(dictionary, "TTR_BT", 0) == 1);
        this.IsFinishGarageTutorial = (DataUtil.TryGetInt(dictionary, "TTR_GA", 0) == 1);
        this.TTR_Rename = (DataUtil.TryGetInt(dictionary, "TTR_RN", 0) == 1);
        this.TrainingCampStage = DataUtil.TryGetInt(dictionary, "TTR_S", 0);
        // The finish time is the only value read as a double; the other eighteen, including the
        // three flags, are read as ints.
        this.TrainingCampFinishTime = DataUtil.TryGetDouble(dictionary, "TTR_TM", 0.0);
        // The daily 3v3 win count is stored under the short key "DW3", which does not match the
        // property name.
        this.DailyWin3v3Cnt = DataUtil.TryGetInt(dictionary, "DW3", 0);
    }
}
