/*
 * Binds the contact note, a counter of the characters left, and the button labels. The constructor
 * hooks CheckSize to each change of the note and Clean unhooks it, so the counter follows typing
 * only while the control is alive. UpdateControls sets the labels and recounts. SaveClick sends
 * the note with the player's details, then goes back. GetSaveButtonText and SaveClick are virtual,
 * so a derived control can change the label and what Save does.
 */
using EZData;

/// <summary>
/// The note field of the add-contact dialog: Save adds the player under "user" to the contacts
/// with the note.
/// </summary>
public class AddContactUserCommentControl : DialogControl
{
	/// <summary>
	/// This limit drives only the counter; CheckSize doesn't shorten the note itself.
	/// </summary>
	private const int MaxCharacters = 255;

	/// <summary>
	/// Starts empty, so the counter first shows 255.
	/// </summary>
	private readonly Property<string> _privateCommentTextProperty = new Property<string>(string.Empty);
	private readonly Property<string> _privateCharactersCountProperty = new Property<string>();
	private readonly Property<string> _privateSaveButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();

	public AddContactUserCommentControl() : base("EnemyPlayerPanel/Modal/InputCommentControl2")
	{
		CommentTextProperty.OnChange += CheckSize;
	}

	public Property<string> CommentTextProperty { get { return _privateCommentTextProperty; } }

	public string CommentText
	{
		get { return CommentTextProperty.GetValue(); }
		set { CommentTextProperty.SetValue(value); }
	}

	public Property<string> CharactersCountProperty { get { return _privateCharactersCountProperty; } }

	public string CharactersCount
	{
		get { return CharactersCountProperty.GetValue(); }
		set { CharactersCountProperty.SetValue(value); }
	}

	public Property<string> SaveButtonTextProperty { get { return _privateSaveButtonTextProperty; } }

	public string SaveButtonText
	{
		get { return SaveButtonTextProperty.GetValue(); }
		set { SaveButtonTextProperty.SetValue(value); }
	}

	public Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } }

	public string CancelButtonText
	{
		get { return CancelButtonTextProperty.GetValue(); }
		set { CancelButtonTextProperty.SetValue(value); }
	}

	public override void Clean()
	{
		CommentTextProperty.OnChange -= CheckSize;
		base.Clean();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		SaveButtonText = GetSaveButtonText();
		CancelButtonText = Language.Common.Cancel;
		CheckSize();
	}

	protected virtual string GetSaveButtonText()
	{
		return Language.Common.Save;
	}

	public virtual void SaveClick()
	{
		Data.UserData userData = Data.Get<Data.UserData>("user");
		// Sends the player's id, the name from DataHelper, the typed note, the photo and the
		// fraction.
		CoreBase.Server.Contacts.AddContact(userData.Id, DataHelper.GetUserName(userData), CommentText, userData.Photo, userData.Fraction);
		UpdateControls();
		PanelManager.Back();
	}

	public void CancelClick()
	{
		PanelManager.Back();
	}

	private void CheckSize()
	{
		int length = CommentText == null ? 0 : CommentText.Length;
		// Example: 200 characters give "55", and 255 or 300 give "0", never a negative number; a
		// null note counts as 0 and gives "255".
		CharactersCount = length > MaxCharacters ? "0" : (MaxCharacters - length).ToString();
	}
}
