/// <summary>
/// Shows access to material in a boss lair. It builds a 570-wide closable caption and, inside a
/// spacing container, a world background holding 20 pixels of top spacing and the lair details
/// block resolved through IoC.
/// </summary>
public class BossLairInfoDialog : CompactDialog
{
	public BossLairInfoDialog()
		: base(null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CreateContent();
	}

	protected virtual void CreateContent()
	{
		DialogCaptionControl dialogCaptionControl = new DialogCaptionControl(null, null, 570);
		dialogCaptionControl.Text = Language.InvadersReport_Dialog.AccessMaterialInLair;
		dialogCaptionControl.CloseButtonVisible = true;
		DialogCaptionControl value = dialogCaptionControl;
		AddCompactControl(value);
		SpacingControl spacingControl = new SpacingControl(570);
		AddChild(spacingControl);
		AddCompactControl(spacingControl.AddChild(value));
		WorldBackgroundControl worldBackgroundControl = spacingControl.AddChild(new WorldBackgroundControl());
		AddCompactControl(worldBackgroundControl.AddChild(new VBorderSpacingControl(20)));
		BossMonsterLairDetailsBlock value2 = IoCSetup.Resolve<BossMonsterLairDetailsBlock>();
		AddCompactControl(worldBackgroundControl.AddChild(value2));
	}
}
