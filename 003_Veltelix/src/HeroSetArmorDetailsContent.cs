/// <summary>
/// Builds a scrolling column of armor details. The column holds an optional warning block when
/// "isYellow" or "isRed" is set, then the description, jewel and bonus blocks, separated by spacers
/// from virtual hooks.
/// </summary>
public class HeroSetArmorDetailsContent : DynamicControl
{
	protected Scroll Scroll;

	public HeroSetArmorDetailsContent()
		: base(null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.IsFlexibleHeight = (base.IsFlexibleWidth = true);
		Scroll = new Scroll();
		// The outer spacing and the scroll go on this control itself. AddSpacing adds to Scroll,
		// so it relies on Scroll having been created just above.
		AddTopSpacing();
		AddChild(Scroll);
		AddBottomSpacing();
		AddSpacing();
		bool flag = Data.Get<bool>("isYellow");
		bool flag2 = Data.Get<bool>("isRed");
		if (flag || flag2)
		{
			Scroll.AddChild(IoCSetup.Resolve<HeroSetArmorWarningBlock>());
			AddSpacing();
		}
		Scroll.AddChild(IoCSetup.Resolve<HeroSetArmorDescriptionBlock>());
		Scroll.AddChild(new HeroSetArmorJewelBlock());
		AddSpacing();
		Scroll.AddChild(IoCSetup.Resolve<ArmorBonusBlock>());
		Update();
	}

	protected virtual void AddSpacing()
	{
		Scroll.AddChild(new VBorderSpacingControl(7));
	}

	protected virtual void AddTopSpacing()
	{
		AddChild(new VBorderSpacingControl(11));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild(new VBottomBorderSpacingControl(12));
	}
}
