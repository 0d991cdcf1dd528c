/*
 * Builds a report-mail block that shows the monster's presents as item controls, under a trophies
 * caption, in centered horizontal rows of at most five each.
 */
using Data;
using UnityEngine;

public class ReportMailMonsterPresents: ReportMailBattleBlock
{
    public ReportMailMonsterPresents(string prefab = "ResourceGain") : base(prefab, false)
    {

    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("content");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // Both height parameters are reset to zero on every read, before the base size is
            // computed.
            _preferableSizeController.SetParameter("messageHeight", 0);
            _preferableSizeController.SetParameter("additionalHeight", 0);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ActionText = Language.ReportsMoreDetailed_Dialogs.Trophies;

        ArrayData<PresentData> presents = Monster.Presents;
        int	i = 0;

        // A first row is created even when there are no presents, so an empty row remains.
        HorizontalLayout layout = CreateLine();
        for (int j = 0; j < presents.Count; j++)
        {
            // i counts the items in the current row; with seven presents, items 0–4 fill row one
            // and 5–6 start row two.
            if (i >= 5)
            {
                layout = CreateLine();
                i = 0;
            }
            layout.AddChild(IoCSetup.Resolve<ReportPresentItem>(presents[j]));
            ++i;
        }
    }

    private HorizontalLayout CreateLine()
    {
        HorizontalLayout result = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
        AddChild(result);

        return result;
    }
}
