/// <summary>
/// The menu a tap on an alliance member's name in chat opens (PanelData "caption", "ChatData",
/// "ChatContoll" and "allianceMemberData"): the actions on that member.
/// </summary>
public class AlliancePlayerMenuDialog : DynamicDialog
{
	public AlliancePlayerMenuDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var caption = new DialogCaptionControl(null, null);
		caption.Text = Data.Get<string>("caption");
		AddChild(caption);
		AddChild(new ChatAlliancePlayerInformaionBlock(Data));
	}
}
