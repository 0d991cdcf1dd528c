/*
 * Builds one row for special competitions, such as monster hunts, kingdom or clan winners and
 * bonus events, on whatever prefab the caller passes in. CreateControls fills either two titles
 * (for winner types) or a name with a signed bonus percent, then the icon, the completed time and
 * a throne-kingdom status label. FrameUpdate keeps the remaining time and the description current
 * until the status is Completed. Click puts the competition into PanelData under "competition" and
 * opens a dialog chosen by its type. For throne-kingdom monster competitions whose city is not
 * placed there, it shows a warning or a relocation dialog instead.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Linq;
using UnityEngine;

/// <summary>
/// Competition list item.
/// </summary>
public class SpecialCompetitionListItem : DynamicControl
{
    #region Db

    /// <summary>
    /// Competition object.
    /// </summary>
    protected readonly CompetitionData _competitionData;

    #endregion

    #region Properties

    /// <summary>
    /// Event type.
    /// </summary>
    private readonly Property<int> _privateEventTypeProperty = new Property<int>();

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
    /// Additional value.
    /// </summary>
    private readonly Property<string> _privateAdditionalValueProperty = new Property<string>();

    public Property<string> AdditionalValueProperty
    {
        get { return _privateAdditionalValueProperty; }
    }

    public string AdditionalValue
    {
        get { return AdditionalValueProperty.GetValue(); }
        set { AdditionalValueProperty.SetValue(value); }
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
    private readonly Property<bool> _privateIconVisibleProperty = new Property<bool>();

    public Property<bool> IconVisibleProperty
    {
        get { return _privateIconVisibleProperty; }
    }

    public bool IconVisible
    {
        get { return IconVisibleProperty.GetValue(); }
        set { IconVisibleProperty.SetValue(value); }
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
    /// Title 1.
    /// </summary>
    private readonly Property<string> _privateTitle1Property = new Property<string>();

    public Property<string> Title1Property
    {
        get { return _privateTitle1Property; }
    }

    public string Title1
    {
        get { return Title1Property.GetValue(); }
        set { Title1Property.SetValue(value); }
    }

    /// <summary>
    /// Title 2.
    /// </summary>
    private readonly Property<string> _privateTitle2Property = new Property<string>();

    public Property<string> Title2Property
    {
        get { return _privateTitle2Property; }
    }

    public string Title2
    {
        get { return Title2Property.GetValue(); }
        set { Title2Property.SetValue(value); }
    }

    /// <summary>
    /// Throne battle status
    /// </summary>
    private readonly Property<bool> _privateThroneBattleStatusVisibleProperty = new Property<bool>();

    /// <summary>
    /// Both throne-battle properties are set only in CreateControls: the visibility first, and the
    /// text only when the label is visible.
    /// </summary>
    public Property<bool> ThroneBattleStatusVisibleProperty
    {
        get { return _privateThroneBattleStatusVisibleProperty; }
    }

    public bool ThroneBattleStatusVisible
    {
        get { return ThroneBattleStatusVisibleProperty.GetValue(); }
        set { ThroneBattleStatusVisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateThroneBattleStatusProperty = new Property<string>();

    public Property<string> ThroneBattleStatusProperty
    {
        get { return _privateThroneBattleStatusProperty; }
    }

    public string ThroneBattleStatus
    {
        get { return ThroneBattleStatusProperty.GetValue(); }
        set { ThroneBattleStatusProperty.SetValue(value); }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor with object.
    /// </summary>
    public SpecialCompetitionListItem(CompetitionData competitionData, string prefab)
        : base(prefab)
    {
        // The prefab path comes from the caller, so one class drives the monster, winner and
        // default layouts. The data is read later in CreateControls, FrameUpdate and Click.
        _competitionData = competitionData;
    }

    #endregion

    #region UI handlers

    /// <summary>
    /// Тap event.
    /// </summary>
    public void Click()
    {
        // Every dialog opened below receives this same PanelData, which holds the competition
        // under the key "competition".
        var data = new PanelData();
        data.Set("competition", _competitionData);

        // Popup sound click
        SoundManager.Instance.PlaySoundByName("click_base");

        // The click sound has already played by this point, including on the paths that show a
        // warning. DefeatMonsters opens the monster bonus dialog, the three winner types open the
        // kingdom winners dialog, and every other type opens the daily quest bonus dialog.
        switch (_competitionData.CompetitionsType)
        {
            case CompetitionsType.DefeatMonsters:
                // A throne-kingdom monster competition needs the city to be placed as a phantom in
                // the throne kingdom. When it is not, break leaves the switch without opening the
                // monster dialog.
                if (IsThroneKingdomCompetition())
                {
                    var cityPhantomStatus = CoreBase.Game.User.CurrentCity.CityPhantom != null && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.KingdomId);
                    if (!cityPhantomStatus)
                    {
                        // If no ThroneKingdom is loaded, a not-exists warning is shown for
                        // ThroneKingdomId. Otherwise the player is asked to move the city.
                        if (DataHelper.ThroneKingdom == null)
                        {
                            PanelManager.ShowKingdomNotExistsWarning(DataHelper.ThroneKingdomId);
                        }
                        else
                        {
                            PanelManager.ThroneKingdomRelocationRequiredDialog(Language.EmperorKingdom.FightMonstersYouNeedMoveCityJotunheim);
                        }

                        break;
                    }
                }

                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MonsterDailyQuestBonusDialog>(), data);
                break;
            case CompetitionsType.KingdomsWinners:
            case CompetitionsType.KingdomLegendaryWonderWinners:
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<KingdomsCompetitionWinnersDialog>(), data);
                break;
            // BattleOfClansWinners opens the same winners dialog type as the two kingdom winner
            // types.
            case CompetitionsType.BattleOfClansWinners:
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<KingdomsCompetitionWinnersDialog>(), data);
                break;
            default:
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<DailyQuestBonusDialog>(), data);
                break;
        }
    }

    /// <summary>
    /// Press start and press end only toggle the click effect; the action itself is in Click.
    /// </summary>
    public void OnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void OnPressEnd()
    {
        ClickEffectEnable = false;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Create controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        //Init.
        EventType = (int)_competitionData.CompetitionsType;
        TimerEnabled = true;

        // Winner types fill Title1 and Title2 and leave Name and AdditionalValue unset. All other
        // types fill Name instead.
        if (_competitionData.CompetitionsType == CompetitionsType.KingdomsWinners || _competitionData.CompetitionsType == CompetitionsType.KingdomLegendaryWonderWinners)
        {
            Title1 = _competitionData.GetCaption();
            Title2 = Language.DailyCompetitions_Dialog.VictoryInKingdomsCompetition_Text;
        }
        else if (_competitionData.CompetitionsType == CompetitionsType.BattleOfClansWinners)
        {
            Title1 = _competitionData.GetCaption();
            Title2 = Language.BattleOfClans.AllJarlsYourClanGetBonuses;
        }
        else
        {
            Name = _competitionData.GetCaption();
            // DefeatMonsters rows show only the name. Other types also show a signed percent taken
            // from the first entry of ItemsList.
            if (_competitionData.CompetitionsType != CompetitionsType.DefeatMonsters)
            {
                string format = "+";
                // The sign depends only on the first entry's key: the six Decrease bonus types
                // listed get "-", and every other key gets "+".
                switch (_competitionData.ItemsList.FirstOrDefault().Key)
                {
                    case BonusType.DecreaseRecoveryTimePve:
                    case BonusType.DecreaseRecoveryTimePvp:
                    case BonusType.DecreaseUnitsPriceVikings:
                    case BonusType.DecreaseTrainingTime:
                    case BonusType.DecreaseResearchingTimeNonKingdoms:
                    case BonusType.DecreaseResearchingTimeKingdoms:
                        format = "-";
                        break;
                    default:
                        format = "+";
                        break;
                }

                // For example, a first entry of DecreaseTrainingTime with value 15 gives "-"
                // followed by Helper.FormatPercent("15"). The value is converted to a string
                // before it is formatted.
                AdditionalValue = string.Format("{0}{1}", format, Helper.FormatPercent(_competitionData.ItemsList.FirstOrDefault().Value.ToString()));
            }
        }

        //Icon.
        IconVisible = _competitionData.IconUrl.Length > 0;
        // IconVisible is set from the URL up front and then corrected by the load callback, so a
        // non-empty URL whose load returns no texture ends up hidden.
        if (_competitionData.IconUrl.Length > 0)
        {
            Helper.LoadWebTexture(_competitionData.IconUrl, IconProperty, tex => UpdateIconState(tex != null), this);
        }

        //Time and status.
        UpdateStatus(_competitionData);

        // The label shows the upper-cased EmperorKingdom.NameKingdom text only for throne-kingdom
        // monster competitions, and only when the city is not a phantom in the throne kingdom.
        if (IsThroneKingdomCompetition())
        {
            var cityPhantomStatus = CoreBase.Game.User.CurrentCity.CityPhantom != null && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.KingdomId);
            ThroneBattleStatusVisible = !cityPhantomStatus;
            if (ThroneBattleStatusVisible)
            {
                ThroneBattleStatus = Language.EmperorKingdom.NameKingdom.ToUpper();
            }
        }
        else
        {
            // The label is hidden explicitly for every other row, so its state does not depend on
            // the property's starting value.
            ThroneBattleStatusVisible = false;
        }
    }

    private void UpdateIconState(bool textureExists)
    {
        IconVisible = textureExists;
    }

    /// <summary>
    /// Frame update.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Null data or a completed status keeps the end time written by UpdateStatus. Otherwise
        // the remaining time and the InvadersDisappear description are written on every frame, for
        // every row type.
        if (_competitionData == null || _competitionData.CompetitionStatus == CompetitionStatus.Completed)
        {
            return;
        }

        TimeValue = Helper.SecondsToString(_competitionData.RemainingTime);
        Description = Language.DailyCompetitions_Dialog.InvadersDisappear;
    }

    /// <summary>
    /// Update status.
    /// </summary>
    /// <param name="competitionData"></param>
    private void UpdateStatus(CompetitionData competitionData)
    {
        if (_competitionData.CompetitionStatus == CompetitionStatus.Completed)
        {
            // A completed competition shows EndTime converted with ToLocalTime, as 24-hour
            // hour:minute and day/month/two-digit year. For any other status, the time comes only
            // from FrameUpdate.
            TimeValue = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yy}", _competitionData.EndTime.ToLocalTime());
        }
    }

    private bool IsThroneKingdomCompetition()
    {
        // Only DefeatMonsters competitions can count, and only when their KingdomType is
        // KingdomWithFreeQuest.
        if (_competitionData.CompetitionsType != CompetitionsType.DefeatMonsters)
        {
            return false;
        }

        return _competitionData.KingdomType == Braredex.Vikings.Server.API.Kingdom.KingdomType.KingdomWithFreeQuest;
    }

    #endregion
}
