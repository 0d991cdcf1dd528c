
/// <summary>
/// A captioned panel titled with the localized name for ArmorData.Id, holding a background with the
/// details content. A craft-button strip between two spacers is added only when "isRed" is set.
/// TopBorder is an empty hook for subclasses.
/// </summary>
public class HeroSetArmorDetailsPanel : CaptionPanel
{
	protected DynamicControl Background;

	protected override void CreateControls()
	{
		base.CreateControls();
		base.IsFlexibleHeight = (base.IsFlexibleWidth = true);
		base.Caption = (string)Language.Armors.Armors_Name[Data.ArmorData.Id];
		TopBorder();
		Background = AddChild<BackgroundControl>();
		Background.AddChild(IoCSetup.Resolve<HeroSetArmorDetailsContent>());
		if (Data.Get<bool>("isRed"))
		{
			AddSpacing();
			Background.AddChild(new HeroSetArmorBottomControl());
			AddSpacing();
		}
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddSpacing()
	{
		Background.AddChild(new VBorderSpacingControl(7));
	}
}
