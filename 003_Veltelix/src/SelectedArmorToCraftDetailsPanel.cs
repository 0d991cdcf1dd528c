/// <summary>
/// Captioned panel with flexible width and height and DontCleanPanel set, titled with the localized
/// name of Data.ArmorData and hosting resolved ArmorDetailsContent.
/// </summary>
public class SelectedArmorToCraftDetailsPanel : CaptionPanel
{
    public SelectedArmorToCraftDetailsPanel() : base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;
        DontCleanPanel = true;

        Caption = (string)Language.Armors.Armors_Name[Data.ArmorData.Id];

        AddChild(IoCSetup.Resolve<ArmorDetailsContent>());
    }
}
