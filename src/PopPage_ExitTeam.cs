/*
 * Confirmation popup for leaving a team: OnCreate sets the localized title, confirm calls
 * TeamProcessor.LeftTeam before hiding, and close only hides.
 */
using UnityEngine;

public class PopPage_ExitTeam : AbstractPage
{
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

    public string Title
    {
        get
        {
            return this._privateTitleProperty.GetValue();
        }
        set
        {
            this._privateTitleProperty.SetValue(value);
        }
    }

    public override void OnCreate()
    {
        this.Title = LanguageManager.GetValue("LeftTeam");
    }

    public override void OnBringIn()
    {
    }

    /// <summary>
    /// Dismisses the popup without leaving the team.
    /// </summary>
    public void OnTapClose()
    {
        this.Hide();
    }

    public void OnTapConfirm()
    {
        TeamProcessor.LeftTeam();
        this.Hide();
    }
}
