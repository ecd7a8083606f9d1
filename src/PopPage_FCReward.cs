/*
 * Popup with no bound data whose only action is closing itself; PopPage_FirstCharge opens it after
 * a profile update.
 */
using UnityEngine;

public class PopPage_FCReward : AbstractPage
{
    #region Callbacks

    public override void OnCreate()
    {

    }

    public override void OnBringIn()
    {

    }

    public void OnTapClose()
    {
        this.Hide();
    }

    #endregion
}
