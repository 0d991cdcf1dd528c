/*
 * Captioned panel for the clan store catalogue: it sets its caption, calls an overridable border
 * hook, then adds container-resolved content.
 */
using EZData;

public class AllianceCatalogPanel : CaptionPanel
{
    public AllianceCatalogPanel() { }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.ClanStore_Dialog.ItemCatalogue;

        TopBorder();

        AddChild(IoCSetup.Resolve<AllianceCatalogContent>());
    }

    protected virtual void TopBorder()
    {
    }
}
