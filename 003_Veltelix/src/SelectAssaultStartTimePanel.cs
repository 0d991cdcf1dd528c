/// <summary>
/// Choosing when a joint onslaught starts; the choice goes on to the send panel with the same
/// panel data.
/// </summary>
public class SelectAssaultStartTimePanel : DynamicDialog
{
	public SelectAssaultStartTimePanel()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new DialogCaptionControl(Language.Common.Onslaught, null, 570));
		AddChild(IoCSetup.Resolve<SelectAssaultStartTimeContent>());
	}
}
