/*
 * Once per app session on iOS or Android, compares the signed-in social account with the profile's
 * stored social id. When they differ it sends "CheckAccount" to the server with the new id. When
 * not signed in, it requests sign-in and reruns the check only on success.
 */
using UnityEngine;

public class SocialAccountChecker : MonoSingleton<SocialAccountChecker>
{
    /// <summary>
    /// Static, so it outlives any instance. It is set as soon as CheckInternal returns, even if
    /// sign-in is still pending or later fails, so there is no second attempt.
    /// </summary>
    private static bool _isChecked;

    void Start()
    {
        if (TutorialMgr.Inst.IsWork) // 新手引导中
        {
            return;
        }  
    }

    public void CheckAccount()
    {        
        if (GameConfig.Platform == Platform.IOS || GameConfig.Platform == Platform.Android)
        {
            if (_isChecked)
            {
                return;
            }
            else
            {
                CheckInternal();

                _isChecked = true;
            }
        }      
    }

    [InspectorButton]
    void CheckInternal()
    {
        Debug.Log("SocialManager Authed : " + Singleton<SocialManager>.Inst.Authed());

        //Google play 在登录成功会考虑成功一次。多次登录会以上次偿试成功的为依值。
        if (Singleton<SocialManager>.Inst.Authed())
        {
            string pid = Singleton<SocialManager>.Inst.GetUserId();

            // GetUserId returns the hashed id from the social backend, so the stored SocialUserId
            // must hold that same form for the comparison to match.
            if (pid != UserProfile.Inst.SocialUserId)
            {
                //解决进入游戏账号变更的问题。
                MonoSingleton<Server>.Inst.HandRequest("CheckAccount", pid);
            }
        }
        else
        {
            Singleton<SocialManager>.Inst.Authenticate(
                delegate(bool success, string result)
                {
                    if (success)
                    {
                        // Reruns the check now that sign-in succeeded, so it takes the comparison
                        // branch.
                        CheckInternal();
                    }
                });
        }
    }


    protected override void Construct()
    {
    }

    protected override void Release()
    {
    }
}
