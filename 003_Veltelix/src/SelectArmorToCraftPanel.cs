/// <summary>
/// Captioned panel titled with the localized armor name for the "armorId" in its data, hosting a
/// resolved SelectArmorToCraftContent; subclasses may add a top border.
/// </summary>
public class SelectArmorToCraftPanel : CaptionPanel
{
    public SelectArmorToCraftPanel() : base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CreateTopBorder();

        int armorId = Data.Get<int>("armorId");

        Caption = (string)Language.Armors.Armors_Name[armorId];

        AddChild(IoCSetup.Resolve<SelectArmorToCraftContent>());
    }

    protected virtual void CreateTopBorder()
    {
    }
}
