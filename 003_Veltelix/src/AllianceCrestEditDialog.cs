using EZData;

/// <summary>
/// Choosing the clan's emblem ("gerb" of the panel data); with "saveGerb" the choice is saved for
/// the clan with the item.
/// </summary>
public class AllianceCrestEditDialog : CompactDialog
{
	private readonly Property<string> _privateGerbProperty = new Property<string>();

	public AllianceCrestEditDialog() : base("EmptyDialogWithShading")
	{
	}

	/// <summary>The emblem chosen, in the form DataHelper.InitAllianceCrest reads.</summary>
	public Property<string> GerbProperty { get { return _privateGerbProperty; } }
	public string Gerb { get { return GerbProperty.GetValue(); } set { GerbProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Gerb = Data.Get<string>("gerb");
		AddCompactControl(AddChild(new DialogCaptionControl(Data.Get<string>("caption"), null, 570)));
		ModalBackground bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
		AddCompactControl(bg.AddChild(new AllianceListBox()));
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
	}

	public void SaveClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
		if (Data.Get<bool>("saveGerb") && !string.IsNullOrEmpty(Gerb))
		{
			CoreBase.Server.Alliance.ChangeGerb(Gerb, false);
		}
	}
}
