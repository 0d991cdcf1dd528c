/*
 * Displays a single row of the reinforcement list: player name, avatar, troop count and power for
 * one ReinforceData. Its label and value strings are exposed as bindable EZData properties, and
 * Click raises Clicked with the row's data. CreateControls subscribes to defence changes; when its
 * own entry changes, the row refreshes its values or cleans itself. Clean must run to drop that
 * subscription.
 */
using Data;
using EZData;
using UnityEngine;

public class EmbassyClassListItem: DynamicControl
{
    private readonly ReinforceData _data;
	/// <summary>
	/// Picks the wonder troop label and is copied into the bound IsWonderDefenderList flag.
	/// </summary>
	private bool _isWonder;

	private readonly Property<string> _privateNameTextProperty = new Property<string>();
	private readonly Property<string> _privateNameValueProperty = new Property<string>();
	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
	private readonly Property<string> _privateUnitsTextProperty = new Property<string>();
	private readonly Property<string> _privateUnitsValueProperty = new Property<string>();
	private readonly Property<string> _privateMightTextProperty = new Property<string>();
	private readonly Property<string> _privateMightValueProperty = new Property<string>();
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	private readonly Property<bool> _privateIsWonderDefenderListProperty = new Property<bool>();

	public EmbassyClassListItem(ReinforceData defence, bool isWonder = false):base("BuildingsPanel/Embassy/EmbassyListItem")
    {
        _data = defence;
		_isWonder = isWonder;
    }

    public event ParameterHandler<ReinforceData> Clicked;

	public Property<string> NameTextProperty
	{
		get { return _privateNameTextProperty; }
	}

	public string NameText
	{
		get { return NameTextProperty.GetValue(); }
		set { NameTextProperty.SetValue(value); }
	}

	public Property<string> NameValueProperty
	{
		get { return _privateNameValueProperty; }
	}

	public string NameValue
	{
		get { return NameValueProperty.GetValue(); }
		set { NameValueProperty.SetValue(value); }
	}

	public Property<Texture2D> AvatarProperty
	{
		get { return _privateAvatarProperty; }
	}

	public Texture2D Avatar
	{
		get { return AvatarProperty.GetValue(); }
		set { AvatarProperty.SetValue(value); }
	}

	public Property<string> UnitsTextProperty
	{
		get { return _privateUnitsTextProperty; }
	}

	public string UnitsText
	{
		get { return UnitsTextProperty.GetValue(); }
		set { UnitsTextProperty.SetValue(value); }
	}

	public Property<string> UnitsValueProperty
	{
		get { return _privateUnitsValueProperty; }
	}

	public string UnitsValue
	{
		get { return UnitsValueProperty.GetValue(); }
		set { UnitsValueProperty.SetValue(value); }
	}

	public Property<string> MightTextProperty
	{
		get { return _privateMightTextProperty; }
	}

	public string MightText
	{
		get { return MightTextProperty.GetValue(); }
		set { MightTextProperty.SetValue(value); }
	}

	public Property<string> MightValueProperty
	{
		get { return _privateMightValueProperty; }
	}

	public string MightValue
	{
		get { return MightValueProperty.GetValue(); }
		set { MightValueProperty.SetValue(value); }
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}

	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	public Property<bool> IsWonderDefenderListProperty
	{
		get { return _privateIsWonderDefenderListProperty; }
	}

	public bool IsWonderDefenderList
	{
		get { return IsWonderDefenderListProperty.GetValue(); }
		set { IsWonderDefenderListProperty.SetValue(value); }
	}

	/// <summary>
	/// Passes the stored ReinforceData to subscribers, not this row, and does nothing when there
	/// are none.
	/// </summary>
	public void Click()
	{
		if (Clicked != null)
		{
			Clicked(_data);
		}
	}

	public bool IsWonder
	{
		get { return _isWonder; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsWonderDefenderList = _isWonder;

		NameText = Language.Embassy_Dialog.Player;
		UnitsText = _isWonder ? Language.PlaceOfPower_Title_Dialog.TotalTroopsHeadcount : Language.Embassy_Dialog.Warriors;
		MightText = Language.Embassy_Dialog.Power;

		// The avatar is written into AvatarProperty rather than returned.
		Helper.LoadUserAvatar(_data.User, AvatarProperty);

		UpdateValues();

		CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
	}

	/// <summary>
	/// PressStart and PressEnd switch the bound click-effect flag on and off around a press.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	/// <summary>
	/// Removing the subscription here stops a cleaned row from reacting to later defence events.
	/// </summary>
	public override void Clean()
	{
		base.Clean();

		CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
	}

	private void DefenceChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<string> list)
	{
		// Reacts only to changes in this control's city whose key list contains this row's key.
		// Update refreshes the texts, Remove makes the row clean itself, and other types are
		// ignored.
		if (Data == null || cityId != Data.CityId)
		{
			return;
		}

		if(!list.Contains(_data.Key))
		{
			return;
		}

		if (type == UpdateTypes.Update)
		{
			UpdateValues();
		}

		if (type == UpdateTypes.Remove)
		{
			Clean();
		}
	}

	private void UpdateValues()
	{
		NameValue = DataHelper.GetUserName(_data.User);
		UnitsValue = Helper.FormatNumberWithSeparator(_data.SurvivedUnitCount);
		MightValue = Helper.FormatNumberWithSeparator(_data.User.PowerTotal);
	}
}
