/*
 * A one-field rename dialog that takes the typed name, checks it, and sends it to the server
 * without any item or payment choice. The field starts filled with the player's current name.
 */
using EZData;

/// <summary>
/// The plain rename of the player: the new name typed in (Name) and Save.
/// </summary>
public class ChangePlayerNamePanelOld : TextButtonsDialog
{
	private readonly Property<string> _privateNameProperty = new Property<string>();

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Name = CoreBase.Game.User.Name;
		AddCaption(Language.FB_Connect_Dialog.Win_ChangeName);
		AddText(Language.Message.YouHaveToEnterNewNameOfPlayer);
		AddButton(Language.Common.Save, SaveClick, "Common/GreenBigButton");
		AddBottom();
	}

	public void SaveClick()
	{
		// Null becomes empty and outer spaces are trimmed, so " x " is saved as "x" and a name of
		// only spaces counts as empty.
		string name = Name == null ? string.Empty : Name.Trim();
		// An unchanged name is refused the same way as an empty one, with the same warning.
		if (name.Length == 0 || name == CoreBase.Game.User.Name)
		{
			PanelManager.OpenWarningDialog(Language.Message.YouHaveToEnterNewNameOfPlayer);
			return;
		}
		// The dialog closes before the change-name request is sent.
		PanelManager.Back();
		CoreBase.Server.User.ChangeName(name);
	}
}
