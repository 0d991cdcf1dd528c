/*
 * Starts with the alliance's present name and tag in two bindable properties and shows a caption
 * with the AllianceChangeNameBlock on a modal background. On apply, it closes itself and sends
 * both values to the server, but only when neither is empty.
 */
using EZData;

/// <summary>
/// Changing the clan's name and tag with the item ("caption" of the panel data).
/// </summary>
public class AllianceChangeNameDialog : CompactDialog
{
	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
	private readonly Property<string> _privateTagProperty = new Property<string>();

	public AllianceChangeNameDialog() : base("EmptyDialogWithShading")
	{
	}

	public Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }
	public string AllianceName { get { return AllianceNameProperty.GetValue(); } set { AllianceNameProperty.SetValue(value); } }

	public Property<string> TagProperty { get { return _privateTagProperty; } }
	public string Tag { get { return TagProperty.GetValue(); } set { TagProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var alliance = CoreBase.Game.User.Alliance;
		// With no alliance, both values start empty, so ApplyClick refuses until both are filled
		// in.
		AllianceName = alliance != null ? alliance.Name : string.Empty;
		Tag = alliance != null ? alliance.Tag : string.Empty;
		AddCompactControl(AddChild(new DialogCaptionControl(Data.Get<string>("caption"), null, 570)));
		ModalBackground bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
		AddCompactControl(bg.AddChild(new DynamicControl("AlliancePanel/AllianceChangeNameBlock")));
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
	}

	public void ApplyClick()
	{
		// If either value is null or empty, there is no sound and no request, and the dialog stays
		// open.
		if (string.IsNullOrEmpty(AllianceName) || string.IsNullOrEmpty(Tag))
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
		CoreBase.Server.Alliance.ChangeNameAndTag(AllianceName, Tag, false);
	}
}
