/*
 * Event data describing how an ad ended: call-to-action click, completed view and time watched.
 */
using System;
using UnityEngine;


public class AdFinishedEventArgs : System.EventArgs {

    #region Methods

    public AdFinishedEventArgs() {

    }

    #endregion

    #region Properties

    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }

    #endregion

}
