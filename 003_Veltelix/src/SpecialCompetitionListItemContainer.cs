/*
 * Holds a fixed-size slot for one SpecialCompetitionListItem and picks the prefab that item uses
 * from the competition's type. Enable builds the item through IoCSetup only when none is held, and
 * Disable cleans the item and releases it. CreateControls sets a top-left pivot and enables at
 * once.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls;
using Braredex.Vikings.Server.API.Dictionary;

public class SpecialCompetitionListItemContainer : FixedSizeDynamicContent, ICompetitionItemContainer
{
    private readonly CompetitionData _competitionData;
    private SpecialCompetitionListItem _item;

    public SpecialCompetitionListItemContainer(CompetitionData competitionData, int h = 768, int w = 142) :
        base(null, new Point(h, w))
    {
        _competitionData = competitionData;
    }

    public void Enable()
    {
        if (_item != null)
        {
            return;
        }

        // DefeatMonsters uses the monster prefab. KingdomsWinners, KingdomLegendaryWonderWinners
        // and BattleOfClansWinners share the kingdom winner prefab. Every other type gets the
        // default special prefab.
        string prefab;
        switch (_competitionData.CompetitionsType)
        {
            case CompetitionsType.DefeatMonsters:
                prefab = "Competitions/MonsterCompetitionListItem";
                break;
            case CompetitionsType.KingdomsWinners:
            case CompetitionsType.KingdomLegendaryWonderWinners:
                prefab = "Competitions/Kingdom/KingdomCompetitionWinnerListItem";
                break;
            case CompetitionsType.BattleOfClansWinners:
                prefab = "Competitions/Kingdom/KingdomCompetitionWinnerListItem";
                break;
            default:
                prefab = "Competitions/SpecialCompetitionListItem";
                break;
        }

        _item = AddChild<SpecialCompetitionListItem>(IoCSetup.Resolve<SpecialCompetitionListItem>(_competitionData, prefab));
    }

    public void Disable()
    {
        if (_item != null)
        {
            _item.Clean();
        }

        _item = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UIWidget.pivot = UIWidget.Pivot.TopLeft;

        Enable();
    }
}
