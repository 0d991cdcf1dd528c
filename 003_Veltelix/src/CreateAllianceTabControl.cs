/// <summary>
/// Builds the create-alliance tab in this order: an optional border, spacing, a scroll holding the
/// IoC-resolved menu control, spacing, and finally a confirm block placed below the scroll.
/// </summary>
public class CreateAllianceTabControl : DynamicControl
{
	public CreateAllianceTabControl() : base("EmptyControlWithBackgroundAndSpace")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		TopBorder();
		AddTopSpacing();

		var scroll = AddChild<Scroll>();
		AddBottomSpacing();

		// The same menu instance goes into the scroll and to the confirm block, so both work on
		// one menu object.
		var menuContol = IoCSetup.Resolve<CreateAllianceMenuControl>();
		scroll.AddChild<CreateAllianceMenuControl>(menuContol);

		var confirmBlock = new CreateAllianceConfirmBlock();
		confirmBlock.SetMenuControl(menuContol);
		AddChild(confirmBlock);
	}

	protected virtual void AddTopSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
	}

	protected virtual void TopBorder()
	{
	}
}
