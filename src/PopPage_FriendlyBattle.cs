/*
 * Popup for choosing a friendly battle mode by an index from 1 to 3 and starting it. The arrows
 * move the index with wrap-around, the localized mode name follows it, and the battle button
 * passes the index to TeamProcessor.CreatFriendlyBattle.
 */
using UnityEngine;

public class PopPage_FriendlyBattle : AbstractPage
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

    private readonly UIBinding.Property<string> _privateGameModeProperty = new UIBinding.Property<string>();

    public string GameMode
    {
        get
        {
            return this._privateGameModeProperty.GetValue();
        }
        set
        {
            this._privateGameModeProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Current mode index, kept within 1..3 and starting at 1.
    /// </summary>
    private int _gameModeInde = 1;

    /// <summary>
    /// param[0] must be a boxed int step. Past either end the index wraps to the opposite end: 3
    /// plus 1 gives 4 and becomes 1, and 1 minus 1 gives 0 and becomes 3.
    /// </summary>
    public void ClickGameModeArrow(object[] param)
    {
        int value = (int)param[0];
        _gameModeInde += value;
        this._gameModeInde = (this._gameModeInde > 3) ? 1 : ((this._gameModeInde < 1) ? 3 : this._gameModeInde);
        this._gameModeInde = Mathf.Clamp(this._gameModeInde, 1, 3);
        UpdateGameMode();
    }

    private void UpdateGameMode()
    {
        this.GameMode = LocalizeUtils.GetGameMode(this._gameModeInde);
    }

    public void OnTapClose()
    {
        this.Hide();
    }

    public void ClickBattle()
    {
        this.Hide();
        TeamProcessor.CreatFriendlyBattle(_gameModeInde);
    }

    public override void OnCreate()
    {
        this.Title = LanguageManager.GetValue("TeamBattleTitle");
        UpdateGameMode();
    }

    public override void OnBringIn()
    {
    }
}
