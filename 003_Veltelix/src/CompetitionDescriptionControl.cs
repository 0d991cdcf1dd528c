/*
 * Shows a single description text for a competition type. It also acts as an ICompressableBlock,
 * so a compress button can store its state under PrefsKey and call UpdateText. The text is chosen
 * by type, with throne-kingdom variants for solo and clan competitions found through the "timerId"
 * data entry. PreferableSize feeds the label's height into the layout.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using CompetitionsType = Braredex.Vikings.Server.API.Dictionary.CompetitionsType;

public class CompetitionDescriptionControl : DynamicControl, ICompressableBlock
{
    protected int _messageHeight;
    private readonly CompetitionsType _competitionsType;
    /// <summary>
    /// Only the type is kept; prefabName lets a subclass reuse these bindings with another prefab.
    /// </summary>
    public CompetitionDescriptionControl(CompetitionsType competitionsType, bool isKingdom, bool isPresent, string prefabName = "Competitions/CompetitionDescriptionControl")
        : base(prefabName)
    {
        _competitionsType = competitionsType;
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
    /// Reads the local height of the "Text" label rounded to an int (83.6 gives 84), or 0 when the
    /// label is not found. The value is stored in _messageHeight for subclasses and passed as
    /// "messageHeight" before the base computes the size.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var text = FindAndGetComponent<UILabel>("Text");
            _messageHeight = text ? Mathf.RoundToInt(text.localSize.y) : 0;
            _preferableSizeController.SetParameter("messageHeight", _messageHeight);
            return base.PreferableSize;
        }
    }

    protected CompetitionsType CompetitionsType
    {
        get
        {
            return _competitionsType;
        }
    }

    /// <summary>
    /// Without an opened competition the text stays unset. Otherwise it is filled once, passing
    /// false to UpdateText.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        CompetitionData competition = CoreBase.Game.User.CompetitionOpened;
        if (competition == null)
        {
            return;
        }
        UpdateText(false);
    }

    /// <summary>
    /// Joins the type's enum name with a fixed suffix, e.g.
    /// "Solo:CompetitionDescriptionControl:Compression", so each competition type keeps its own
    /// collapse state.
    /// </summary>
    public string PrefsKey
    {
        get
        {
            return _competitionsType + ":CompetitionDescriptionControl:Compression";
        }
    }

    /// <summary>
    /// KvK and Kingdom share one text, and NotDefined shows "@@". Throne and any other type not
    /// listed leave Text unchanged.
    /// </summary>
    public void UpdateText(bool compressed)
    {
        CompetitionData competitionData;
        CoreBase.Game.User.Competitions.TryGetValue(Data.Get<int>("timerId"), out competitionData);
        bool isKingdomThrone = competitionData != null && competitionData.KingdomType == Braredex.Vikings.Server.API.Kingdom.KingdomType.Throne;
        switch (_competitionsType)
        {
            case CompetitionsType.Solo:
                if (isKingdomThrone)
                {
                    Text = Language.EmperorKingdom.DescriptionPersonalCompetition_Kill;
                }
                else
                {
                    Text = Language.DailyCompetitions_Dialog.ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints;
                }
                break;
            case CompetitionsType.Clan:
                if (isKingdomThrone)
                {
                    Text = Language.EmperorKingdom.DescriptionClanCompetition_Kill;
                }
                else
                {
                    Text = Language.DailyCompetitions_Dialog.ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan;
                }
                break;
            case CompetitionsType.KvK:
            case CompetitionsType.Kingdom:
                Text = Language.KingdomsWar.KvkConductedThreeStages;
                break;
            case CompetitionsType.ClanBattle:
                Text = Language.DailyCompetitions_Dialog.BattleOfClansGlobalCompetitionBetweenClansFomAroundUnitedKingdom;
                break;
            case CompetitionsType.NotDefined:
                Text = "@@";
                break;
        }
    }
}
