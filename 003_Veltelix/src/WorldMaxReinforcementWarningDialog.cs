/// <summary>
/// Shaded dialog that shows a 570-wide Attention caption over a WorldMaxReinforcementWarningControl
/// built from Data "count". The protected constructor and the overridable AddContent let subclasses
/// change the prefab, the point or the content.
/// </summary>
public class WorldMaxReinforcementWarningDialog : DynamicDialog 
{
	protected WorldMaxReinforcementWarningDialog(string prefab, Point p) : base(prefab, p)	
	{
			
	}

	public WorldMaxReinforcementWarningDialog () : this("EmptyDialogWithShading", null)
	{
	}

	protected override void CreateControls ()
	{
		base.CreateControls ();

		var caption = new DialogCaptionControl(Language.Message.Attention, "DialogCaption", 570);
		AddChild<DialogCaptionControl> (caption);

		AddContent ();
	}

	protected virtual void AddContent()
	{
		var count = Data.Get<int> ("count");
		var content = new WorldMaxReinforcementWarningControl(count);
		AddChild<WorldMaxReinforcementWarningControl> (content);
	}
}
