/*
 * Lets the player write a letter to the UserData stored as "leader" in the panel data. The caption
 * shows that user's name, and the text comes from the bound Text property. SendClick closes the
 * dialog and hands the text to the server mail with that user's id.
 */
using Data;
using EZData;

/// <summary>
/// A letter to another clan's leader ("leader" of the panel data).
/// </summary>
public class EnemyAllianceLeaderWriteMailPanel : CompactDialog
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public EnemyAllianceLeaderWriteMailPanel() : base("EmptyDialogWithShading")
	{
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var leader = Data.Get<UserData>("leader");
		// With no leader in the data, the caption is left empty.
		AddCompactControl(AddChild(new DialogCaptionControl(leader != null ? DataHelper.GetUserName(leader) : string.Empty, null, 570)));
		ModalBackground bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
		AddCompactControl(bg.AddChild(new DynamicControl("AlliancePanel/EnemyAllianceLeaderWriteMailBlock")));
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
	}

	public void SendClick()
	{
		var leader = Data.Get<UserData>("leader");
		// With no recipient or an empty text, nothing is sent and the dialog stays open.
		if (leader == null || string.IsNullOrEmpty(Text))
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
		// The subject is sent empty; only the body text goes to the leader.
		CoreBase.Server.Mail.SendMessage(leader.Id, string.Empty, Text);
	}
}
