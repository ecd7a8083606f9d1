/// <summary>
/// Common tasks in string-keyed slots: details, reward claims, refresh and manual replace, a
/// can-replace-today check, and a claimable count.
/// </summary>
public interface ICommonTaskProfile
{
    void LoadProfile(string content);

    CommonTaskRecordDetail GetCommonTaskRecordDetail(string slotKey);

    bool CanReplaceToday();

    void ReceiveCommonTaskReward(string slotKey);

    void RequestRefreshCommonTask(string slotKey);

    void ManualReplaceCommonTask(string slotKey);

    int GetCanReceiveTaskCount();
}
