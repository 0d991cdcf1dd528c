/// <summary>
/// The placement shop: what may be built on the plot tapped in the city.
/// </summary>
public class BuildingsStorePanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Buildings_Store_Dialog.WindowName;
		AddChild(IoCSetup.Resolve<BuildingStoreContent>());
	}
}
