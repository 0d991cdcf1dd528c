/*
 * Builds a compact modal dialog with a caption chosen by competition type, above a background that
 * holds top spacing, the info control and bottom spacing. Each piece is registered through
 * AddCompactControl, in the order it is added. Subclasses can change the spacing through the two
 * virtual border hooks.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class KingdomsCompetitionInfoDialog : CompactDialog 
{
    public KingdomsCompetitionInfoDialog(string prefabName = "EmptyDialogWithShading") : base(prefabName)
	{
	}

    protected virtual void AddTopBorder(DynamicControl bg) { AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17))); }
    protected virtual void AddBottomBorder(DynamicControl bg) { AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20))); }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The caption is 570 wide and its close button is hidden below.
        var caption = AddChild<DialogCaptionControl>(new DialogCaptionControl(GetCaptionText(), null, 570));
        var bg = AddChild<ModalBackground>(new ModalBackground());

        // The dialog has no caption close button; the info control's close handler goes back
        // instead.
        caption.CloseButtonVisible = false;

        AddCompactControl(caption);

        AddTopBorder(bg);
        AddCompactControl(bg.AddChild<KingdomsCompetitionInfoControl>(new KingdomsCompetitionInfoControl()));
        AddBottomBorder(bg);
    }

    private string GetCaptionText()
    {
        // KingdomBattle and RevengeKingdomBattle each get their own caption; every other type gets
        // the general kingdoms battle caption.
        switch (Data.Get<CompetitionsType>("CompetitionsType"))
        {
            case CompetitionsType.KingdomBattle:
                return Language.EmperorKingdom.BattleOfThrone_GlobalMap;
            case CompetitionsType.RevengeKingdomBattle:
                return Language.KingdomsWar.KingdomsBattle_Revenge;
            default:
                return Language.KingdomsWar.KingdomsBattle_Plashka;
        }
    }
}
