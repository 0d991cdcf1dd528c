/// <summary>
/// A topmost, shaded 570 by 510 dialog that holds only a TutorialContent control.
/// </summary>
public class TutorialDialog : DynamicDialog
{
	public TutorialDialog() : base("EmptyDialogWithShading", new Point(570, 510))
	{
		Topmost = true;
	}

	protected override void CreateControls ()
	{
		base.CreateControls ();
		AddChild<TutorialContent>();
	}
}
