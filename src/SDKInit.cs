/*
 * On start, binds SocialManager to its backend and configures Play Game Services logging and toast
 * placement. It then attempts silent sign-in and initializes GameAnalysis.
 */
using UnityEngine;
using Prime31;

public class SDKInit : MonoBehaviour
{
    void Start()
    {        
        Debug.Log("SDKInit");

        Singleton<SocialManager>.Inst.InitSocial();                
        
        PlayGameServices.enableDebugLog(false);
        PlayGameServices.setToastSettings(GPGToastPlacement.Top);
        PlayGameServices.attemptSilentAuthentication();

        GameAnalysis.Init();
    }
}
