using EZData;

/// <summary>
/// Confirms the language picked in the list (PanelData "currentLanguage"): Apply switches the texts
/// to it and closes the list, Cancel keeps the current one.
/// </summary>
public class LanguageApplyDialog : CompactDialog
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public LanguageApplyDialog() : base("EmptyDialogWithShading")
	{
	}

	public string SelectedLanguage { get; private set; }

	public Property<string> TextProperty { get { return _privateTextProperty; } }

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		SelectedLanguage = Data.Get<string>("currentLanguage");
		AddCompactControl(AddChild(new DialogCaptionControl(Language.Settings_Dialog.LanguageChange)));
		var bg = AddChild(new ModalBackground());
		Text = LanguageInitializer.getLanguageName(SelectedLanguage);
		AddCompactControl(bg.AddChild(new MessageBlock(Text + "\n" + Language.Settings_Dialog.SettingsToTakeEffectRestartApplication)));
	}

	/// <summary>
	/// The list the language was picked in closes too, back to the settings.
	/// </summary>
	public void ApplyClick()
	{
		PanelManager.Back();
		LanguageInitializer.ChangeLanguage(SelectedLanguage);
		PanelManager.Close(PanelManager.Instance.GetPanel<LanguageListDialog>());
	}

	public void CancelClick()
	{
		PanelManager.Back();
	}
}
