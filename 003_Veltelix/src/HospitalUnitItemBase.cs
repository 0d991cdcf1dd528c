using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// A row of the hospital lists: a unit, how many of it lie in the hospital, and a slider choosing
/// how many to heal or resurrect. UnitsValueChanged reports each new choice; ThumbPressChanged
/// reports false while the slider's thumb is held (the list must not scroll then) and true after.
/// </summary>
public class HospitalUnitItemBase : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateIconProperty = new Property<string>();
	private readonly Property<string> _privateCountTextProperty = new Property<string>();
	private readonly Property<bool> _privateIsLimitProperty = new Property<bool>();
	private long _maxRecoverUnitsNumber;

	public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);

	protected HospitalUnitItemBase(UnitId unitId, long count, string prefabName)
		: base(prefabName)
	{
		UnitId = unitId;
		_maxRecoverUnitsNumber = count;
	}

	public event Parameter2Handler<UnitId, long> UnitsValueChanged;

	public event ParameterHandler<bool> ThumbPressChanged;

	public UnitId UnitId { get; private set; }

	/// <summary>
	/// How many of the unit lie in the hospital; the tab refreshes it when the count changes.
	/// </summary>
	public long MaxRecoverUnitsNumber
	{
		get { return _maxRecoverUnitsNumber; }
		set
		{
			_maxRecoverUnitsNumber = value;
			CountText = Helper.FormatNumberWithSeparator(value);
			if (Slider != null)
				Slider.SetMaxCount(value);
		}
	}

	/// <summary>
	/// Set while the row's choice was cut down to what the hospital allows.
	/// </summary>
	public bool IsLimit { get { return IsLimitProperty.GetValue(); } set { IsLimitProperty.SetValue(value); } }

	public Property<bool> IsLimitProperty { get { return _privateIsLimitProperty; } }

	public SliderContext Slider
	{
		get { return SliderEzVariableContext.Value; }
		set { SliderEzVariableContext.Value = value; }
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	public Property<string> CountTextProperty { get { return _privateCountTextProperty; } }
	public string CountText { get { return CountTextProperty.GetValue(); } set { CountTextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		DictionaryInfo.Unit unit;
		if (CoreBase.Game.Dictionary.Units.TryGetValue(UnitId, out unit))
		{
			Name = DataHelper.GetUnitName(unit);
			Icon = DataHelper.GetUnitIcon(unit);
		}
		CountText = Helper.FormatNumberWithSeparator(MaxRecoverUnitsNumber);
		Slider = Slider ?? new SliderContext();
		Slider.Init(0, MaxRecoverUnitsNumber, 0, this, SliderUpdated, "{0}");
	}

	public override void Clean()
	{
		if (Slider != null)
			Slider.Dispose();
		base.Clean();
	}

	public void ThumbPressStart()
	{
		Slider.ThumbPressStart();
		if (ThumbPressChanged != null)
			ThumbPressChanged(false);
	}

	public void ThumbPressEnd()
	{
		Slider.ThumbPressEnd();
		if (ThumbPressChanged != null)
			ThumbPressChanged(true);
	}

	private void SliderUpdated()
	{
		if (UnitsValueChanged != null)
			UnitsValueChanged(UnitId, Slider.SelectedCount);
	}
}
