/*
 * Shows one wall message from its AllianceWallMessageData and reports the user's actions by the
 * message's key. The text fields and the remove permission are filled in CreateControls, not in
 * the constructor, from the message and the current user. CheckClick flips the local checkbox and
 * reports its new state together with the key. RemoveClick plays a click sound and reports the key
 * alone.
 */
using Data;
using EZData;

/// <summary>
/// A message on the alliance wall: author, time and text, with a checkbox for removing several
/// messages and a remove button.
/// </summary>
public class AllianceWallMessageControl : DynamicControl
{
	/// <summary>
	/// The alliance the wall belongs to; it is compared with the current user's alliance to decide
	/// whether a leader may remove messages.
	/// </summary>
	private readonly int _allianceId;
	private readonly AllianceWallMessageData _message;
	private readonly Property<string> _privateAuthorProperty = new Property<string>();
	private readonly Property<string> _privateDateProperty = new Property<string>();
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateCheckedProperty = new Property<bool>();
	private readonly Property<bool> _privateCanRemoveProperty = new Property<bool>();

	public event ParameterHandler<string> RemoveClicked;
	public event Parameter2Handler<bool, string> Clicked;

	public AllianceWallMessageControl(int allianceId, AllianceWallMessageData message) : base("AlliancePanel/AllianceWallMessageControl")
	{
		_allianceId = allianceId;
		_message = message;
	}

	public Property<string> AuthorProperty { get { return _privateAuthorProperty; } }
	public string Author { get { return AuthorProperty.GetValue(); } set { AuthorProperty.SetValue(value); } }

	public Property<string> DateProperty { get { return _privateDateProperty; } }
	public string Date { get { return DateProperty.GetValue(); } set { DateProperty.SetValue(value); } }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> CheckedProperty { get { return _privateCheckedProperty; } }
	public bool Checked { get { return CheckedProperty.GetValue(); } set { CheckedProperty.SetValue(value); } }

	public Property<bool> CanRemoveProperty { get { return _privateCanRemoveProperty; } }
	public bool CanRemove { get { return CanRemoveProperty.GetValue(); } set { CanRemoveProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// A message with no user gets an empty author, so the name lookup is never called on null.
		Author = _message.User != null ? DataHelper.GetUserName(_message.User) : string.Empty;
		// The date is Unix time converted to local time and shown as 24-hour time, then
		// day/month/year.
		Date = Helper.UnixTimeToLocal(_message.Date).ToString("HH:mm dd/MM/yyyy");
		Text = _message.Message;
		// Leaders remove any message of their own alliance; everyone removes their own.
		CanRemove = CoreBase.Game.User.IsAllianceLeaderOrRang4 && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id == _allianceId
			|| _message.User != null && _message.User.Id == CoreBase.Game.User.Id;
	}

	public void CheckClick()
	{
		// The state is flipped before the event is raised, so listeners receive the value after
		// the click.
		Checked = !Checked;
		if (Clicked != null)
		{
			Clicked(Checked, _message.Key);
		}
	}

	public void RemoveClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (RemoveClicked != null)
		{
			RemoveClicked(_message.Key);
		}
	}
}
