/*
 * Shows one points checkpoint of the opened competition as a titled list, with its children placed
 * under "childs", and keeps an Achieved flag in step with the player's score. CreateControls sets
 * the title (a checkpoint of 1500 becomes "1,500" followed by the points label) and the id,
 * computes Achieved, and then subscribes to the competitions manager's UpdatePoints event. Clean
 * removes that subscription. Progress comes from the optional data provider when one is given,
 * otherwise from the opened competition.
 */
using UnityEngine;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements;

public class CompetitionAwardsListControl : DynamicControl
{
    private readonly CompetitionCheckPoint _checkPoint;
    private readonly AchievementsDataProvider _provider;

    /// <summary>
    /// Chains to the single-argument constructor for the checkpoint, then adds the provider that
    /// UpdateAchived prefers.
    /// </summary>
    public CompetitionAwardsListControl(CompetitionCheckPoint checkPoint, AchievementsDataProvider provider) : this(checkPoint)
    {
        _provider = provider;
    }

    public CompetitionAwardsListControl(CompetitionCheckPoint checkPoint)
        : base("Competitions/CompetitionAwardsListControl")
    {
        _checkPoint = checkPoint;
    }

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }
    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateAchievedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> AchievedProperty
    {
        get
        {
            return _privateAchievedProperty;
        }
    }
    public bool Achieved
    {
        get
        {
            return AchievedProperty.GetValue();
        }
        set
        {
            AchievedProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateIdValueProperty = new EZData.Property<string>();
    public EZData.Property<string> IdValueProperty
    {
        get
        {
            return _privateIdValueProperty;
        }
    }
    public string IdValue
    {
        get
        {
            return IdValueProperty.GetValue();
        }
        set
        {
            IdValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Child controls are attached under the prefab's "childs" object rather than the control's
    /// root.
    /// </summary>
    public override Transform ContentTransform
    {
        get
        {
            return Find("childs");
        }
    }

    /// <summary>
    /// Unsubscribing here stops the manager's event from calling into a control that has been
    /// cleaned.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // With no opened competition nothing is set and no handler is added. Clean's removal then
        // has nothing to remove.
        CompetitionData competition = CoreBase.Game.User.CompetitionOpened;
        if (competition == null)
        {
            return;
        }
        Title = Helper.FormatNumberWithSeparator(_checkPoint.Value, ",", false) + " " + Language.DailyCompetitions_Dialog.NPoints;
        IdValue = _checkPoint.PointId.ToString();
        UpdateAchived();
        CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
    }

    /// <summary>
    /// The competition argument is ignored; UpdateAchived re-reads the current state itself.
    /// </summary>
    private void EventUpdatePointsHandler(CompetitionData competition)
    {
        UpdateAchived();
    }

    /// <summary>
    /// The checkpoint counts as achieved once its value is at most the current points, and a
    /// provider, when present, decides alone. Without a provider the larger of Points and
    /// PersonalPoints is used: with Points 800, PersonalPoints 1200 and a checkpoint of 1000, 1200
    /// is compared and the result is achieved. With no opened competition, Achieved keeps its
    /// previous value.
    /// </summary>
    private void UpdateAchived()
    {
        if (_provider != null)
        {
            Achieved = _checkPoint.Value <= _provider.Points;
            return;
        }
        CompetitionData competition = CoreBase.Game.User.CompetitionOpened;
        if (competition == null)
        {
            return;
        }
        double pointsValue = competition.Points > competition.PersonalPoints ? competition.Points : competition.PersonalPoints;
        Achieved = _checkPoint.Value <= pointsValue;
    }
}
