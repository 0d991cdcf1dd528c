/*
 * Builds the settings dialog: a captioned panel holding a bordered background with a scrollable
 * SettingsControl. Borders and spacing are delegated to a resolved ISettingsPanelHelper.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class SettingsPanel : CaptionPanel
{
    private ISettingsPanelHelper _helper;
    
    public SettingsPanel() : base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The helper must be resolved before AddTopBorder and the other helper calls below use it.
        _helper = IoCSetup.Resolve<ISettingsPanelHelper>();
        Caption = Language.Settings_Dialog.Win_Name;
        _helper.AddTopBorder(this);

        var background = new BackgroundControl();
        this.AddChild(background);

        _helper.AddSpacing(background);

        var scroll = background.AddChild<Scroll>(new Scroll());
        scroll.AddChild(IoCSetup.Resolve<SettingsControl>());

        _helper.AddBottomBorder(background);
    }
}
