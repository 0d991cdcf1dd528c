/// <summary>
/// The first meeting with the player: the name and picture prompt of MeetPlayerBlock.
/// </summary>
public class LetGetAcquaintedDialog : CompactDialog
{
	public LetGetAcquaintedDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild(new MeetPlayerBlock()));
	}
}
