/*
 * Lets the player build an emblem string from two lists and keeps it in Gerb. CreateControls reads
 * the current emblem, fills both lists while noting which positions match it, selects those
 * positions, and only then hooks the selection events. Each later pick rebuilds Gerb through
 * ChangeGerb, and SaveClick leaves the dialog and may send Gerb to the server.
 */
using System.Collections.Generic;
using EZData;

/// <summary>
/// Choosing the clan's emblem ("gerb" of the panel data); with "saveGerb" the choice is saved for
/// the clan with the item. One strip lists the dictionary's crest icons, the other its forms in
/// every colour.
/// </summary>
public class AllianceCrestEditDialog : CompactDialog
{
	private readonly Property<string> _privateGerbProperty = new Property<string>();
	/// <summary>
	/// _icons and _forms run parallel to the children of the two lists, so a selected index picks
	/// the matching entry; _forms holds "colorId_formId" strings.
	/// </summary>
	private readonly List<ICrest> _icons = new List<ICrest>();
	private readonly List<string> _forms = new List<string>();
	private int _icon;
	private int _form;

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
		AllianceListBox icons = bg.AddChild(new AllianceListBox());
		AddCompactControl(icons);
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
		AllianceListBox forms = bg.AddChild(new AllianceListBox());
		AddCompactControl(forms);
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
		string iconUrl;
		string formUrl;
		DataHelper.GetAllianceCrest(Gerb, out iconUrl, out formUrl);
		foreach (ICrest icon in DataHelper.Dictionary.AllianceCrestsIcons.Values)
		{
			// Records the index this icon is about to get. When no asset matches, _icon stays 0
			// and the first icon ends up selected.
			_icon = icon.AssetId == iconUrl ? _icons.Count : _icon;
			_icons.Add(icon);
			icons.AddChild(new AllianceCrestItem(icon.AssetId));
		}
		foreach (CrestColor color in DataHelper.Dictionary.AllianceCrestsColors.Values)
		{
			foreach (CrestForm form in color.Forms.Values)
			{
				_form = form.AssetId == formUrl ? _forms.Count : _form;
				// Forms of every colour go into one flat list, so one form id can appear once per
				// colour, each time with a different colour prefix.
				_forms.Add(color.Id + "_" + form.Id);
				forms.AddChild(new AllianceCrestItem(form.AssetId));
			}
		}
		icons.SelectItem(_icon);
		forms.SelectItem(_form);
		// These are hooked after the initial selection, so Gerb keeps the value read from the data
		// until the player picks something.
		icons.ItemSelected += i => { _icon = i; ChangeGerb(); };
		forms.ItemSelected += i => { _form = i; ChangeGerb(); };
	}

	private void ChangeGerb()
	{
		if (_icon < _icons.Count && _form < _forms.Count)
		{
			// Example: icon id 4 with form entry "2_7" gives "4_2_7".
			Gerb = _icons[_icon].Id + "_" + _forms[_form];
		}
	}

	public void SaveClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
		// Without "saveGerb" nothing is sent and the choice is only left in Gerb.
		if (Data.Get<bool>("saveGerb") && !string.IsNullOrEmpty(Gerb))
		{
			CoreBase.Server.Alliance.ChangeGerb(Gerb, false);
		}
	}
}
