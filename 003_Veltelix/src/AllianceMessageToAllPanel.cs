/*
 * A dialog bound to Title and Text: CreateControls adds the caption bar and the message block.
 * SendClick sends the message and goes back; CancelClick goes back without sending.
 */
using EZData;

/// <summary>
/// The chief's message to every member of the clan: a title and a text.
/// </summary>
public class AllianceMessageToAllPanel : CompactDialog
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild(new DialogCaptionControl(Language.Alliance_PlayerIn_Dialog.MessageToAllClanParticipants, null, 570)));
		AddCompactControl(AddChild(new DynamicControl("AlliancePanel/AllianceMessageToAllBlock")));
	}

	public void SendClick()
	{
		// With no text, nothing happens: no sound plays and the dialog stays open.
		if (string.IsNullOrEmpty(Text))
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		// A missing title is sent as an empty string, while the text is always non-empty at this
		// point.
		CoreBase.Server.Alliance.SendAllianceMessage(Title ?? string.Empty, Text);
		PanelManager.Back();
	}

	public void CancelClick()
	{
		PanelManager.Back();
	}
}
