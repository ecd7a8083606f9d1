/*
 * Shows and hides a blocking page through PageMgr, passing a Circle flag. When the page is brought
 * in, it reads that flag to set up the rotating indicator.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class BlockPage : AbstractPage
{
    public RotateGo RotateGo;

    public static void Show(bool circle = true)
    {
        PageMgr.ShowBlockPage("BlockPage", PageParam.Hash("Circle", circle));
    }

    public static void Hide()
    {
        PageMgr.Hide("BlockPage");
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        var bShowCircle = false;
        // Without a Circle entry the flag stays false, and the indicator is hidden.
        if (Param.ContainsKey("Circle"))
        {
            bShowCircle = (bool) Param["Circle"];
        }
        if (RotateGo != null )
        {
            if (bShowCircle && GameConfig.ShowWaitingCircle)
            {
                RotateGo.gameObject.SetActive(true);
            }
            else
            {
                RotateGo.gameObject.SetActive(false);
            }
            // The enabled state follows the flag alone, so with ShowWaitingCircle off the
            // component can be enabled on an inactive object.
            RotateGo.enabled = bShowCircle;
        }
    }
}
