/*
 * Builds one row of a competition list from a CompetitionData and exposes its values as EZData
 * Property<T> fields that the "Competitions/CompetitionListItem" prefab binds to. CreateControls
 * fills the row once: the type, a colour-tagged caption, the name, an icon loaded from a web URL,
 * and the status texts through UpdateStatus. After that, FrameUpdate rewrites the remaining time
 * every frame until the competition's status is Completed. The press and tap handlers toggle a
 * click effect and open the event info panel for the competition's TimerId. Clean stops any
 * coroutine the row holds.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

/// <summary>
/// Competition list item.
/// </summary>
public class CompetitionListItem : DynamicControl
{
    /// <summary>
    /// Db object.
    /// </summary>
    private readonly CompetitionData _competitionData;

    #region Coroutine

    /// <summary>
    /// Coroutine.
    /// </summary>
    private Coroutine _coroutine;

    #endregion

    #region Properties

    /// <summary>
    /// Event type.
    /// </summary>
    private readonly Property<int> _privateEventTypeProperty = new Property<int>();

    /// <summary>
    /// Each value lives in one readonly Property&lt;T&gt;. The ...Property getter hands that
    /// instance to the bindings, and the plain property below reads and writes it through GetValue
    /// and SetValue, so code and bindings share one value.
    /// </summary>
    public Property<int> EventTypeProperty
    {
        get { return _privateEventTypeProperty; }
    }

    public int EventType
    {
        get { return EventTypeProperty.GetValue(); }
        set { EventTypeProperty.SetValue(value); }
    }

    /// <summary>
    /// Caption.
    /// </summary>
    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Name.
    /// </summary>
    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    /// <summary>
    /// Description.
    /// </summary>
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Time value.
    /// </summary>
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();

    public Property<string> TimeValueProperty
    {
        get { return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Status.
    /// </summary>
    private readonly Property<int> _privateStatusProperty = new Property<int>();

    public Property<int> StatusProperty
    {
        get { return _privateStatusProperty; }
    }

    public int Status
    {
        get { return StatusProperty.GetValue(); }
        set { StatusProperty.SetValue(value); }
    }

    /// <summary>
    /// Status text.
    /// </summary>
    private readonly Property<string> _privateStatusTextProperty = new Property<string>();

    public Property<string> StatusTextProperty
    {
        get { return _privateStatusTextProperty; }
    }

    public string StatusText
    {
        get { return StatusTextProperty.GetValue(); }
        set { StatusTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Click effect enable.
    /// </summary>
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    /// <summary>
    /// Timer enabled.
    /// </summary>
    private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();

    public Property<bool> TimerEnabledProperty
    {
        get { return _privateTimerEnabledProperty; }
    }

    public bool TimerEnabled
    {
        get { return TimerEnabledProperty.GetValue(); }
        set { TimerEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Icon.
    /// </summary>
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    /// <summary>
    /// Icon visible.
    /// </summary>
    private readonly Property<bool> _privateIconPropertyVisibleProperty = new Property<bool>();

    public Property<bool> IconPropertyVisibleProperty
    {
        get { return _privateIconPropertyVisibleProperty; }
    }

    public bool IconPropertyVisible
    {
        get { return IconPropertyVisibleProperty.GetValue(); }
        set { IconPropertyVisibleProperty.SetValue(value); }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor with object.
    /// </summary>
    public CompetitionListItem(CompetitionData competitionData)
        : base("Competitions/CompetitionListItem")
    {
        // The data is only stored here. Every bound property is filled from it later in
        // CreateControls and kept current in FrameUpdate.
        _competitionData = competitionData;
    }

    #endregion

    #region UI handlers

    /// <summary>
    /// Тap event.
    /// </summary>
    public void Click()
    {
        // Opens the info panel keyed by the competition's TimerId, then clears the highlight that
        // PressStart may have switched on.
        PanelManager.OpenEventInfoPanel(_competitionData.TimerId);
        ClickEffectEnable = false;
    }

    public void PressStart()
    {
        // While PanelManager reports that a panel is opening, a press leaves the click effect off.
        if (PanelManager.Instance.IsPanelOpening)
        {
            return;
        }

        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Clean.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        //Is update.
        if (_coroutine != null)
        {
            // A held coroutine is stopped on CoreBase.Instance. The field is cleared in either
            // case, so a second Clean finds nothing to stop.
            CoreBase.Instance.StopCoroutine(_coroutine);
        }
        _coroutine = null;
    }

    /// <summary>
    /// Create controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        //Init.
        EventType = (int)_competitionData.CompetitionsType;
        // TimerEnabled is switched on for every row, and nothing in this class turns it off.
        // FrameUpdate decides from the status instead whether the time text is refreshed.
        TimerEnabled = true;

        //Color.
        var colorCaption = ColorForCaption(_competitionData.CompetitionsType);
        // The caption is the opening NGUI colour tag from ColorForCaption, then a localized group
        // word, then "[-]", which ends the colour. The two switches group the types differently.
        // EventPoints, for example, gets "[96570c]" from ColorForCaption but falls to the default
        // case here, so the caption is "[96570c][-]" with no word.
        switch (_competitionData.CompetitionsType)
        {
            case CompetitionsType.Personal:
                Caption = colorCaption + Language.DailyCompetitions_Dialog.Personal + "[-]";
                break;
            case CompetitionsType.Clan:
                Caption = colorCaption + Language.DailyCompetitions_Dialog.Clan + "[-]";
                break;
            case CompetitionsType.KingdomLegendaryWonder:
            case CompetitionsType.Kingdoms:
            case CompetitionsType.BattleOfClans:
                Caption = colorCaption + Language.DailyCompetitions_Dialog.Global + "[-]";
                break;
            case CompetitionsType.KingdomThrone:
                Caption = colorCaption + Language.DailyCompetitions_Dialog.Legendary + "[-]";
                break;
            default:
                Caption = colorCaption + "[-]";
                break;
        }
        // Name comes from GetCaption on the data and is kept apart from the type caption above.
        Name = _competitionData.GetCaption();
        // An empty IconUrl starts no load and leaves IconPropertyVisible unchanged. Otherwise the
        // callback shows the icon only when a non-null texture arrives.
        if (_competitionData.IconUrl.Length > 0)
        {
            // The URL is passed together with IconProperty and this control. The lambda turns the
            // texture result into a bool for UpdateIconState.
            Helper.LoadWebTexture(_competitionData.IconUrl, IconProperty, tex => UpdateIconState(tex != null), this);
        }

        //Time and status.
        UpdateStatus(_competitionData);
    }

    private void UpdateIconState(bool textureExists)
    {
        IconPropertyVisible = textureExists;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Color for caption.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    protected virtual string ColorForCaption(CompetitionsType type)
    {
        // Returns the colour tag that opens the caption. The method is protected virtual, so a
        // derived class can return other tags. Any type that is not listed gets the default tag.
        switch (type)
        {
            case CompetitionsType.Personal:
                return "[355a1d]";
            case CompetitionsType.Clan:
                return "[0a439a]";
            case CompetitionsType.Kingdoms:
            case CompetitionsType.KingdomLegendaryWonder:
            case CompetitionsType.BattleOfClans:
                return "[8b0000]";
            case CompetitionsType.EventPoints:
            case CompetitionsType.KingdomThrone:
            case CompetitionsType.Defeat100Monsters:
                return "[96570c]";
            default:
                return "[680a94]";
        }
    }

    /// <summary>
    /// Frame update.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Null data or a completed status returns early, which keeps the finish time written by
        // UpdateStatus on screen. Otherwise TimeValue is rebuilt from RemainingTime through
        // Helper.SecondsToString on every frame.
        if (_competitionData == null || _competitionData.CompetitionStatus == CompetitionStatus.Completed)
        {
            return;
        }

        TimeValue = Helper.SecondsToString(_competitionData.RemainingTime);
    }

    /// <summary>
    /// Update status.
    /// </summary>
    /// <param name="competitionData"></param>
    private void UpdateStatus(CompetitionData competitionData)
    {
        // Status is exposed as the enum's int value for binding. Description and StatusText are
        // set only for NotStarted, InProgress and Completed; any other status leaves them as they
        // were.
        Status = (int)_competitionData.CompetitionStatus;
        if (_competitionData.CompetitionStatus == CompetitionStatus.Completed)
        {
            // A completed competition shows FinishTime as 24-hour hour:minute followed by
            // day/month/two-digit year.
            TimeValue = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yy}", _competitionData.FinishTime);
        }

        if (_competitionData.CompetitionStatus == CompetitionStatus.NotStarted)
        {
            Description = Language.DailyCompetitions_Dialog.UntilBeginingOfCompetition;
            StatusText = Language.DailyCompetitions_Dialog.Expected;
        }
        else if (_competitionData.CompetitionStatus == CompetitionStatus.InProgress)
        {
            Description = Language.DailyCompetitions_Dialog.UntilEndOfCompetition;
            StatusText = Language.DailyCompetitions_Dialog.New;
        }
        else if (_competitionData.CompetitionStatus == CompetitionStatus.Completed)
        {
            Description = Language.DailyCompetitions_Dialog.CompetitionCompleted;
            StatusText = Language.DailyCompetitions_Dialog.Completed;
        }

        //Check throne status.
        if (IsThroneKingdomCompetition())
        {
            // The city counts as placed only if it has a CityPhantom and its KingdomId is the
            // throne kingdom. If it is not placed, StatusText is replaced by the upper-cased
            // EmperorKingdom.NameKingdom text, overriding the status word set above.
            var cityPhantomStatus = CoreBase.Game.User.CurrentCity.CityPhantom != null && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.KingdomId);
            if (!cityPhantomStatus)
            {
                StatusText = Language.EmperorKingdom.NameKingdom.ToUpper();
            }
        }
    }

    private bool IsThroneKingdomCompetition()
    {
        // A KingdomThrone competition always counts. Any other type counts only when its
        // KingdomType is KingdomWithFreeQuest.
        if (_competitionData.CompetitionsType == CompetitionsType.KingdomThrone)
        {
            return true;
        }

        return _competitionData.KingdomType == Braredex.Vikings.Server.API.Kingdom.KingdomType.KingdomWithFreeQuest;
    }

    #endregion
}
