/// <summary>
/// The player's picture: the avatar block on the modal background, with the borders the game's
/// version chooses.
/// </summary>
public class ChangePlayerAvatarPanel : CompactDialog
{
	public ChangePlayerAvatarPanel()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var caption = new DialogCaptionControl(Language.Common.ChangeIcon);
		caption.CloseClicked += PanelManager.Back;
		AddCompactControl(AddChild(caption));
		DynamicControl bg = AddChild(new ModalBackground());
		AddBgTopBorder(bg);
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<ChangePlayerAvatarBlock>()));
		AddBgBottomBorder(bg);
	}

	protected virtual void AddBgTopBorder(DynamicControl layout)
	{
	}

	protected virtual void AddBgBottomBorder(DynamicControl layout)
	{
	}
}
