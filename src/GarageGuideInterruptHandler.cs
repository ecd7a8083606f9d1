/*
 * Subscribes to page-dismiss messages for its lifetime and calls LevelManager.LoadToLevel1 when
 * the dismissed page is "DialogPage".
 */
using UnityEngine;

public partial class GarageGuideInterruptHandler : MonoBehaviour
{
    void Awake()
    {
        Messenger<string>.AddListener("PageFinishDismissEvt", OnPageFinishDismissEvt);
    }

    void OnDestroy()
    {
        // Pairs with the Awake subscription so the handler does not stay registered after this
        // component is destroyed.
        Messenger<string>.RemoveListener("PageFinishDismissEvt", OnPageFinishDismissEvt);
    }

    void OnPageFinishDismissEvt(string pageName)
    {
        if (pageName == "DialogPage")
        {
            LevelManager.LoadToLevel1();
        }
    }
}
