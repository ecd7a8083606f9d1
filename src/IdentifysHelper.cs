/*
 * Sets the user id. Only on an actual change, it clears and resets an existing, initialized
 * request queue, then logs out of AV.
 */
using UnityEngine;



public static class IdentifysHelper
{
    public static void SetIdentifysUserId(string userId)
    {
        string previousId = Identifys.UserId;
        Identifys.UserId = userId;

        //本机设备切换账号，清除请求队列中的包和VAL升级请求的缓存数据
        if (previousId != userId)
        {
            if (MonoSingleton<Request>.Exist() && MonoSingleton<Request>.Inst.Inited)
            {
                MonoSingleton<Request>.Inst.ClearRPCData();
                MonoSingleton<Request>.Inst.ResetRequest();
            }

            AV.Logout();
        }
    }
}
