/// <summary>
/// The info of a monster den: its caption and the den's rewards, for the "locationData" of the
/// panel data.
/// </summary>
public class InfoMonsterDenPanel : CompactDialog
{
	public InfoMonsterDenPanel()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var location = Data.Get<Data.LocationData>("locationData");
		AddCompactControl(AddChild(new DialogCaptionControl(location != null ? location.Name : string.Empty, null, 570)));
		ModalBackground bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(7)));
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<TextInfoContent>()));
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(20)));
	}
}
