/*
 * Holds a fixed-size slot, sized from h and w, for one CompetitionListItem that is built through
 * IoCSetup from the stored CompetitionData. Enable creates the item only when none is held, and
 * Disable cleans the item and releases it. CreateControls sets a top-left pivot and enables at
 * once.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls;

public class CompetitionListItemContainer : FixedSizeDynamicContent, ICompetitionItemContainer
{
    private readonly CompetitionData _competitionData;
    private CompetitionListItem _item;

    public CompetitionListItemContainer(CompetitionData competitionData, int h = 768, int w = 158) :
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

        _item = AddChild<CompetitionListItem>(IoCSetup.Resolve<CompetitionListItem>(_competitionData));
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
