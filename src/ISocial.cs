/*
 * Declares a social platform service: authenticate with a callback carrying a success flag and a
 * string, log out, check auth and user id. It also loads friend ids through a callback and shows
 * or reports achievements.
 */
using System.Collections.Generic;

public interface ISocial
{
    void Authenticate(System.Action<bool, string> callback);

    void Logout();

    bool Authed();

    string GetUserId();

    /// <summary>
    /// 加载好友列表
    /// </summary>
    /// <param name="callback"></param>
    void LoadFriends(System.Action<bool, List<string>> callback);

    void ShowAchievement();

    /// <param name="achievementId">成就名称</param>
    /// <param name="percent">成就完成度0-100</param>
    void ReportAchievement(string achievementId, float percent = 100f);
}
