/// <summary>
/// Onslaught-conditions dialog: adds a 570-wide caption, then whatever AddContent supplies, by
/// default an AssaultRequirementsContent. Subclasses can pass another prefab and point through the
/// protected constructor.
/// </summary>
public class AssaultRequirementsDialog : DynamicDialog
{
	protected AssaultRequirementsDialog(string prefab, Point p)
		: base(prefab, p)
	{
	}

	public AssaultRequirementsDialog()
		: this("EmptyDialogWithShading", null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl container = new DialogCaptionControl(Language.Message.ConditionsOfOnslaught, null, 570);
		AddChild(container);
		AddContent();
	}

	protected virtual void AddContent()
	{
		AssaultRequirementsContent child = new AssaultRequirementsContent();
		AddChild(child);
	}
}
