/// <summary>
/// Fixed 560 by 575 dialog with a building-removal caption above a DeleteBuidingContainer resolved
/// through IoCSetup, which supplies the rest of the content.
/// </summary>
public class DeleteBuildingDialog : DynamicDialog
{
	public DeleteBuildingDialog() : base("EmptyDialogWithShading", new Point(560, 575, 0))
	{ }

	protected override void CreateControls()
	{
		base.CreateControls();

		// Caption
		var caption = new DialogCaptionControl(Language.BuildingInfo.BuildingRemoval);
		var captionControl = this.AddChild<DialogCaptionControl>(caption);
	
		var bg = this.AddChild<DeleteBuidingContainer>(IoCSetup.Resolve<DeleteBuidingContainer>());
	}
}
