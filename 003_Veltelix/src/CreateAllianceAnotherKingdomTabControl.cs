/// <summary>
/// A tab body that stacks a 15-unit top spacer, then a scroll holding the control for creating an
/// alliance in another kingdom, then a 15-unit bottom spacer. Subclasses can override each of the
/// three steps to change spacing or content.
/// </summary>
public class CreateAllianceAnotherKingdomTabControl : DynamicControl
{
	public CreateAllianceAnotherKingdomTabControl(string prefab = "EmptyControlWithBackground") : base(prefab)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		AddTopBorder();
		AddAllianceCreateInAnotherKingdomControl();
		AddBottomSpacing();
	}
	
	protected virtual void AddAllianceCreateInAnotherKingdomControl()
	{
		var scroll = AddChild<Scroll>();
		scroll.AddChild<AllianceCreateInAnotherKingdomControl>();
	}

	protected virtual void AddTopBorder()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}
}
