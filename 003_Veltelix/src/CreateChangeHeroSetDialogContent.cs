/*
 * Lets the user name a new hero set or rename an existing one. CreateControls reads "edit" and
 * "setId" from the panel data and prefills the input, either with the stored set name or with a
 * default caption plus the set id. It also hooks the input's select and deselect events: the first
 * focus in create mode clears the default text, and leaving the field empty restores it.
 * CreateBtnClick cleans the name, rejects empty or over-long input, and then sends either a rename
 * or a create request before closing the panel.
 */
using System;

public class CreateChangeHeroSetDialogContent : DynamicControl
{
	private UIInputEx _input;

	/// <summary>
	/// True when renaming an existing set. It picks the server call in CreateBtnClick, the default
	/// name, and the confirm button caption.
	/// </summary>
	private bool _edit;

	private int _setId;

	/// <summary>
	/// While false, the next focus on the input wipes the prefilled text.
	/// </summary>
	private bool _inputSelectedOnce;

	private readonly EZData.Property<string> _privateTitleProperty;

	private readonly EZData.Property<string> _privateSetNameInputProperty;

	private readonly EZData.Property<string> _privateMaxLabelProperty;

	private readonly EZData.Property<string> _privateYesBtnCaptionProperty;

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> SetNameInputProperty
	{
		get
		{
			return _privateSetNameInputProperty;
		}
	}

	public string SetNameInput
	{
		get
		{
			return SetNameInputProperty.GetValue();
		}
		set
		{
			SetNameInputProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MaxLabelProperty
	{
		get
		{
			return _privateMaxLabelProperty;
		}
	}

	public string MaxLabel
	{
		get
		{
			return MaxLabelProperty.GetValue();
		}
		set
		{
			MaxLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> YesBtnCaptionProperty
	{
		get
		{
			return _privateYesBtnCaptionProperty;
		}
	}

	public string YesBtnCaption
	{
		get
		{
			return YesBtnCaptionProperty.GetValue();
		}
		set
		{
			YesBtnCaptionProperty.SetValue(value);
		}
	}

	public CreateChangeHeroSetDialogContent()
		: base("Hero/HeroSets/CreateChangeHeroSetDialogContent")
	{
		EZData.Property<string> property = new EZData.Property<string>();
		EZData.Property<string> property2 = new EZData.Property<string>();
		EZData.Property<string> property3 = new EZData.Property<string>();
		EZData.Property<string> property4 = new EZData.Property<string>();
		_privateTitleProperty = property;
		_privateSetNameInputProperty = property2;
		_privateMaxLabelProperty = property3;
		_privateYesBtnCaptionProperty = property4;
	}

	public void CancelBtnClick()
	{
		PanelManager.Back();
	}

	public void CreateBtnClick()
	{
		// The emptiness check uses the cleaned text, so a name made only of spaces counts as empty
		// and opens the alert instead of reaching the server.
		string text = Helper.stripMultipleSpaces(SetNameInput.Trim());
		if (string.IsNullOrEmpty(text))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.SetHero.PleaseEnterNameOfSetHero, PanelManager.Back, Language.Common.Close, null, null, false);
			return;
		}
		// Measures the raw, untrimmed input, so spaces count toward the 20 characters. Over-long
		// input only logs a warning, and the dialog stays open.
		if (SetNameInput.Length > 20)
		{
			CoreBase.LogWarning("Cheater!");
			return;
		}
		if (_edit)
		{
			// A rename is sent only when the cleaned name differs from the stored one. The panel
			// closes below either way.
			if (CoreBase.Game.User.CurrentCity.Hero.Sets[_setId].Name != text)
			{
				CoreBase.Server.Hero.UpdateSetName(CoreBase.Game.User.CurrentCityId, _setId, text);
			}
		}
		else
		{
			CoreBase.Server.Hero.CreateSet(CoreBase.Game.User.CurrentCityId, _setId, text);
		}
		PanelManager.Back();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_edit = Data.Get<bool>("edit");
		_setId = Data.Get<int>("setId");
		// In edit mode this starts true, so the first focus keeps the existing name instead of
		// clearing it.
		_inputSelectedOnce = _edit;
		// Must run after _edit and _setId are read, because AutomaticHeroSetName depends on both.
		SetNameInput = AutomaticHeroSetName();
		Title = Language.SetHero.NewSetHeroCaption_EnterTitle;
		MaxLabel = Language.SetHero.NewSetHeroCaption_MaxSymbols;
		YesBtnCaption = ((!_edit) ? Language.SetHero.SaveSetBtn : Language.Common.Apply);
		_input = Instance.GetComponentInChildren<UIInputEx>();
		_input.InputSelected += InputSelectedHandler;
		_input.InputDeselected += InputDeselectedHandler;
	}

	private string AutomaticHeroSetName()
	{
		// In create mode with set id 3 this yields the SetHeroCaption text followed by " 3".
		return _edit ? CoreBase.Game.User.CurrentCity.Hero.Sets[_setId].Name : $"{Language.SetHero.SetHeroCaption} {_setId}";
	}

	private void InputSelectedHandler(object sender, EventArgs e)
	{
		if (!_inputSelectedOnce)
		{
			SetNameInput = string.Empty;
		}
		_inputSelectedOnce = true;
	}

	private void InputDeselectedHandler(object sender, EventArgs e)
	{
		// Putting the default back means leaving the field blank never leaves an empty name
		// showing.
		if (string.IsNullOrEmpty(SetNameInput))
		{
			SetNameInput = AutomaticHeroSetName();
		}
	}
}
