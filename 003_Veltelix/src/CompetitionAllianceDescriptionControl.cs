/*
 * Builds a competition's description block. It picks explanatory texts by competition type and
 * exposes them as bindable strings, together with a button that opens the alliance panel. Once the
 * base has created the prefab's controls, CreateControls sets the button caption and calls
 * Initialize. Initialize dispatches on the type given to the constructor to one of the overridable
 * setters. The solo and clan setters switch to throne-kingdom texts when the competition found
 * through the "timerId" data entry belongs to a throne kingdom. PreferableSize measures both text
 * widgets so the layout height follows their content.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using CompetitionsType = Braredex.Vikings.Server.API.Dictionary.CompetitionsType;
using Braredex.Vikings.Server.API.Kingdom;

public class CompetitionAllianceDescriptionControl : DynamicControl
{
    /// <summary>
    /// Fixed at construction and read only by Initialize to choose which setter fills the texts.
    /// </summary>
    protected readonly CompetitionsType _competitionsType;

    /// <summary>
    /// prefabName lets a subclass bind a different prefab to the same properties.
    /// </summary>
    public CompetitionAllianceDescriptionControl(CompetitionsType competitionsType, bool isKingdom = false, string prefabName = "Competitions/CompetitionAllianceDescriptionControl")
        : base(prefabName)
    {
        _competitionsType = competitionsType;
    }

    /// <summary>
    /// The secondary text is written only by the clan and kingdom setters, so for other types it
    /// stays at whatever the property held.
    /// </summary>
    private readonly EZData.Property<string> _privateAllianceTextProperty = new EZData.Property<string>();
    public EZData.Property<string> AllianceTextProperty
    {
        get
        {
            return _privateAllianceTextProperty;
        }
    }
    public string AllianceText
    {
        get
        {
            return AllianceTextProperty.GetValue();
        }
        set
        {
            AllianceTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateAlliancesBtnTextProperty = new EZData.Property<string>();
    public EZData.Property<string> AlliancesBtnTextProperty
    {
        get
        {
            return _privateAlliancesBtnTextProperty;
        }
    }
    public string AlliancesBtnText
    {
        get
        {
            return AlliancesBtnTextProperty.GetValue();
        }
        set
        {
            AlliancesBtnTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }
    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Opens the alliance panel with "tabIndex" set to 1, so it starts on that tab.
    /// </summary>
    public void AlliancesBtnClick()
    {
        var panelData = new PanelData();
        panelData.Set("tabIndex", 1);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>(), panelData, -1f);
    }

    /// <summary>
    /// Reading this property also updates the size controller. The heights of the "Text" and
    /// "AllianceText" widgets are each truncated to int and summed, e.g. 40.7 and 20.9 give 40 + 20
    /// = 60. The sum is passed as "messageHeight" before the base computes the size.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
            int height = (int)bounds.size.y;

            bounds = NGUIMath.CalculateRelativeWidgetBounds(Find("AllianceText"));
            height += (int)bounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", height);

            return base.PreferableSize;
        }
    }

    /// <summary>
    /// The base call comes first so the prefab's widgets exist before any bound text is written.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        AlliancesBtnText = Language.Common.Alliances;
        Initialize();
    }

    /// <summary>
    /// KvK and Kingdom share one text, and NotDefined shows the literal "Undefined". A type not
    /// listed here leaves every text unchanged.
    /// </summary>
    protected virtual void Initialize()
    {
        switch (_competitionsType)
        {
            case CompetitionsType.Solo:
                SetSoloText();
                break;
            case CompetitionsType.Clan:
                SetAllianceText();
                break;
            case CompetitionsType.KvK:
            case CompetitionsType.Kingdom:
                SetKingdomsBattleText();
                break;
            case CompetitionsType.ClanBattle:
                SetAllianceBattleText();
                break;
            case CompetitionsType.Throne:
                SetThroneBattleText();
                break;
            case CompetitionsType.NotDefined:
                Text = "Undefined";
                break;
        }
    }

    protected virtual void SetSoloText()
    {
        if (IsThroneCompetition())
        {
            Text = Language.EmperorKingdom.DescriptionPersonalCompetition_Kill;
            return;
        }
        
        Text = Language.DailyCompetitions_Dialog.ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints;
    }

    /// <summary>
    /// The join-clan hint is set before the throne check, so it shows in both branches.
    /// </summary>
    protected virtual void SetAllianceText()
    {
        AllianceText = Language.DailyCompetitions_Dialog.ToParticipateInThisKindOfCompetitionYouHaveToJoinClan;
        if (IsThroneCompetition())
        {
            Text = Language.EmperorKingdom.DescriptionClanCompetition_Kill;
            return;
        }
        Text = Language.DailyCompetitions_Dialog.ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan;
    }

    protected virtual void SetKingdomsBattleText()
    {
        AllianceText = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text;
        Text = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text1;
    }

    protected virtual void SetAllianceBattleText()
    {
        Text = Language.DailyCompetitions_Dialog.ToParticipateInThisKindOfCompetitionYouHaveToJoinClan;
    }
    protected virtual void SetThroneBattleText()
    {
        Text = Language.EmperorKingdom.YouNeedBeClanMemberTakePartBattleThrone;
    }

    /// <summary>
    /// Looks up the user's competition by the int "timerId" stored in Data. The result is false
    /// when no entry has that id or when the entry's kingdom type is not Throne.
    /// </summary>
    protected bool IsThroneCompetition()
    {
        CompetitionData competitionData;
        CoreBase.Game.User.Competitions.TryGetValue(Data.Get<int>("timerId"), out competitionData);
        return competitionData != null && competitionData.KingdomType == KingdomType.Throne;
    }
}
