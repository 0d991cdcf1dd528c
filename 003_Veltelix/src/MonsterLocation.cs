/*
 * Builds the sentinel list entry for a monster on the world map. CreateControls looks up the
 * monster information by MonsterId and MonsterTimeId. It sets the localized title and the health
 * progress, and links a matching monster competition from the user's competitions. If a march is
 * linked to the location, the entry shows the march countdown and a recall button. Otherwise it
 * shows an info button, plus the competition countdown when a competition matched. Both countdowns
 * run through Helper.Wait under keys that Clean rebuilds to stop them.
 */
using EZData;
using Braredex.Vikings.Server.API;
using System;
using System.Globalization;

/// <summary>
/// Монстр
/// </summary>
public class MonsterLocation : SentinelLocation
{
    private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();
    public Property<UnityEngine.Texture2D> ImageProperty
    {
        get { return this._privateImageProperty; }
    }
    public UnityEngine.Texture2D Image
    {
        get { return this.ImageProperty.GetValue(); }
        set { this.ImageProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateInLocationProperty = new Property<bool>();
    public Property<bool> InLocationProperty
    {
        get { return this._privateInLocationProperty; }
    }
    public bool InLocation
    {
        get { return this.InLocationProperty.GetValue(); }
        set { this.InLocationProperty.SetValue(value); }
    }

    private readonly Property<float> _privateProgressValueProperty = new Property<float>();
    public Property<float> ProgressValueProperty
    {
        get { return this._privateProgressValueProperty; }
    }
    public float ProgressValue
    {
        get { return this.ProgressValueProperty.GetValue(); }
        set { this.ProgressValueProperty.SetValue(value); }
    }

    private readonly Property<string> _privateProgressStringProperty = new Property<string>();
    public Property<string> ProgressStringProperty
    {
        get { return this._privateProgressStringProperty; }
    }
    public string ProgressString
    {
        get { return this.ProgressStringProperty.GetValue(); }
        set { this.ProgressStringProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }
    public string Title
    {
        get { return this.TitleProperty.GetValue(); }
        set { this.TitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    public Property<string> TimeLeftProperty
    {
        get { return this._privateTimeLeftProperty; }
    }
    public string TimeLeft
    {
        get { return this.TimeLeftProperty.GetValue(); }
        set { this.TimeLeftProperty.SetValue(value); }
    }

    private readonly Property<string> _privateMarchTimeLeftProperty = new Property<string>();
    public Property<string> MarchTimeLeftProperty
    {
        get { return this._privateMarchTimeLeftProperty; }
    }
    public string MarchTimeLeft
    {
        get { return this.MarchTimeLeftProperty.GetValue(); }
        set { this.MarchTimeLeftProperty.SetValue(value); }
    }

    /// <summary>
    /// The last Monster-type competition whose TimerId equals the location's MonsterTimeId; it
    /// stays null when none matches, which skips SetMonsterTime and the matching StopWait in Clean.
    /// </summary>
    private CompetitionData _monsterCompetitionData;

    public MonsterLocation(Data.WorldLocationData worldLocationData)
        : base(worldLocationData, "BuildingsPanel/Sentinel/SearchTab/Item/Locations/MonsterLocation")
    {
    }

    /// <summary>
    /// Virtual so subclasses can relabel the info and recall buttons.
    /// </summary>
    protected virtual string InfoButtonText
    {
        get { return Language.Common.Info; }
    }

    protected virtual string RecallButtonText
    {
        get { return Language.Common.Withdraw; }
    }

    public override void Clean()
    {
        base.Clean();

        // The key is this object's hash code formatted with the invariant culture, exactly as
        // SetMonsterTime builds it.
        if (_monsterCompetitionData != null)
            Helper.StopWait(GetHashCode().ToString(CultureInfo.InvariantCulture));

        // The march is fetched again to rebuild the "march" plus hash code key that
        // MarchWaitHandler used.
        var march = GetMarch();
        if (march != null)
            Helper.StopWait("march" + march.GetHashCode());
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Set before the early returns, so State is enemy even when the data or the monster
        // information is missing.
        State = LocationState.EnemyLocationState;

        if (WorldLocationData == null || WorldLocationData.Data == null)
            return;

        var info = CoreBase.Game.CompetitionsManager.GetMonsterInformation(WorldLocationData.Data.MonsterId, WorldLocationData.Data.MonsterTimeId);

        if (info == null)
            return;

        string title;
        // Title stays null when the names have no entry for the current language.
        info.Names.TryGetValue(LanguageInitializer.currentLang, out title);

        Title = title;

        // There is no break, so when several competitions match, the last one in iteration order
        // wins.
        foreach (var competitionPair in CoreBase.Game.User.Competitions)
            if (competitionPair.Value.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Monster &&
                competitionPair.Value.TimerId == WorldLocationData.Data.MonsterTimeId)
            {
                _monsterCompetitionData = competitionPair.Value;
            }

        // Both values come from health divided by one percent of max health: 2500 of 10000 gives
        // 25, so ProgressValue is 0.25 and ProgressString formats the rounded 25.
        ProgressValue = (float)(WorldLocationData.Data.MonsterHealth / (info.MaxHealth / (double)100) / (double)100);
        ProgressString = Helper.FormatPercent(Math.Round(WorldLocationData.Data.MonsterHealth / (info.MaxHealth / (double)100), 2).ToString());

        var march = GetMarch();

        if (march != null)
        {
            InLocation = true;
            MarchWaitHandler();
            Buttons.AddButton(RecallButtonText, Recall, true);
        }
        else
        {
            InLocation = false;
            // Only shown when a competition matched the timer id.
            if (_monsterCompetitionData != null)
                SetMonsterTime();
            Buttons.AddButton(InfoButtonText, Info, true);
        }
    }

    /// <summary>
    /// Schedules the next tick before updating the text, every 0.2 s while RemainingTime is above
    /// zero; at zero the text is set once more and no wait is added.
    /// </summary>
    private void SetMonsterTime()
    {
        if (_monsterCompetitionData.RemainingTime > 0)
            Helper.Wait(0.2f, SetMonsterTime, GetHashCode().ToString(CultureInfo.InvariantCulture));

        MarchTimeLeft = Helper.SecondsToString(_monsterCompetitionData.RemainingTime);
    }

    /// <summary>
    /// Re-reads the march on every tick, updates TimeLeft, and repeats every 0.3 s while more than
    /// one second remains.
    /// </summary>
    private void MarchWaitHandler()
    {
        if (Data == null)
            return;

        var march = GetMarch();

        if (march == null)
            return;

        TimeLeft = Helper.SecondsToString(march.RemainingTime);

        if (march.RemainingTime > 1)
            Helper.Wait(0.3f, MarchWaitHandler, "march" + march.GetHashCode());
    }
}
