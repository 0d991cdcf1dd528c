using Data;
using EZData;

/// <summary>
/// A clansman in the market: his name and the button that opens the sending of resources to him.
/// In the send panel the block heads it: its buttons fill in the most and send.
/// </summary>
public class SendResourceBlock : DynamicControl
{
	private readonly ResourceRecipientData _recipient;
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateMaximumTitleProperty = new Property<string>();

	public SendResourceBlock(AllianceMemberData allianceMember) : this(new ResourceRecipientData(allianceMember))
	{
	}

	public SendResourceBlock(ResourceRecipientData resourceRecipient) : base("Market/SendResourceBlock")
	{
		_recipient = resourceRecipient;
		Name = resourceRecipient.User != null ? DataHelper.GetUserName(resourceRecipient.User) : string.Empty;
	}

	public ResourceRecipientData Recipient
	{
		get { return _recipient; }
	}

	/// <summary>
	/// The send panel the block heads, or null in the market's list of clansmen.
	/// </summary>
	public SendResourcesPanel Panel { get; set; }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> MaximumTitleProperty { get { return _privateMaximumTitleProperty; } }
	public string MaximumTitle { get { return MaximumTitleProperty.GetValue(); } set { MaximumTitleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		SetMaximumTile();
	}

	/// <summary>
	/// The caption of the button that fills in the most that can be sent.
	/// </summary>
	protected virtual void SetMaximumTile()
	{
		MaximumTitle = string.Empty;
	}

	public void MaximumClick()
	{
		if (Panel != null)
		{
			Panel.SelectMaximum();
		}
	}

	public void SendClick()
	{
		if (Panel != null)
		{
			Panel.Send();
			return;
		}
		PanelManager.OpenSendResourcePanel(_recipient, CoreBase.Game.User.CurrentCityId);
	}
}
