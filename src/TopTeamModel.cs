/*
 * Holds the data for one row of a team leaderboard as a UIBinding item context. Each public
 * property reads and writes a private UIBinding property object, so an assignment goes through
 * that object's SetValue instead of a plain field. A row carries the team's id, name and avatar,
 * its rank and medal, a count label and two icon names, with numbers stored in IntProperty objects
 * and text in Property<string> objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopTeamModel : UIBinding.ItemContext
{
    public int TeamId
    {
        get
        {
            return _privateTeamIdProperty.GetValue();
        }
        set
        {
            _privateTeamIdProperty.SetValue(value);
        }
    }

    public string TeamName
    {
        get
        {
            return _privateTeamNameProperty.GetValue();
        }
        set
        {
            _privateTeamNameProperty.SetValue(value);
        }
    }

    public string TeamAvatar
    {
        get
        {
            return _privateTeamAvatarProperty.GetValue();
        }
        set
        {
            _privateTeamAvatarProperty.SetValue(value);
        }
    }

    public int Rank
    {
        get
        {
            return _privateRankProperty.GetValue();
        }
        set
        {
            _privateRankProperty.SetValue(value);
        }
    }

    public int Medal
    {
        get
        {
            return _privateMedalProperty.GetValue();
        }
        set
        {
            _privateMedalProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Stored as a finished string rather than a number, so any formatting happens before
    /// assignment.
    /// </summary>
    public string CountLabel
    {
        get
        {
            return _privateCountLabelProperty.GetValue();
        }
        set
        {
            _privateCountLabelProperty.SetValue(value);
        }
    }

    public string RankIcon
    {
        get
        {
            return _privateRankIconProperty.GetValue();
        }
        set
        {
            _privateRankIconProperty.SetValue(value);
        }
    }

    public string BottomIcon
    {
        get
        {
            return _privateBottomIconProperty.GetValue();
        }
        set
        {
            _privateBottomIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Each backing object is created with the instance and is not replaced anywhere in this class.
    /// Every getter and setter goes through it, which keeps reads and writes on the same object.
    /// </summary>
    private UIBinding.IntProperty _privateTeamIdProperty = new UIBinding.IntProperty();

    private UIBinding.Property<string> _privateTeamNameProperty = new UIBinding.Property<string>();

    private UIBinding.Property<string> _privateTeamAvatarProperty = new UIBinding.Property<string>();

    private UIBinding.IntProperty _privateRankProperty = new UIBinding.IntProperty();

    private UIBinding.IntProperty _privateMedalProperty = new UIBinding.IntProperty();

    private UIBinding.Property<string> _privateCountLabelProperty = new UIBinding.Property<string>();

    private UIBinding.Property<string> _privateRankIconProperty = new UIBinding.Property<string>();

    private UIBinding.Property<string> _privateBottomIconProperty = new UIBinding.Property<string>();
}
