/*
 * Summary bar for reinforcements that shows a running unit total against the embassy capacity, as
 * two texts and a fill fraction. Callers call ResetCount and then UpdateBlock once per entry; each
 * call rebinds all the values.
 */
using EZData;

public class ReinforcementUnitsContent : DynamicControl
{

	private long _unitsCount;
	private long _capacity;

	private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();
	private readonly Property<string> _privateTotalUnitsTextProperty = new Property<string>();
	private readonly Property<string> _privateCapacityTextProperty = new Property<string>();
	private readonly Property<float> _privateSelectedScrollValueProperty = new Property<float>();

	public ReinforcementUnitsContent(string prefab = null, string caption = "")
		: base(string.IsNullOrEmpty(prefab) ? "BuildingsPanel/Embassy/UnitsCapacity" : prefab)
	{
		// A caption "A/B" becomes "A / B". Text after a second slash is dropped, and a caption
		// with no slash is used unchanged.
		string[] split = caption.Split('/');
		CapacityText = split[0] + (split.Length > 1 ? " / " + split[1] : string.Empty);
	}

	public Property<string> SelectedUnitsTextProperty
	{
		get { return _privateSelectedUnitsTextProperty; }
	}

	public string SelectedUnitsText
	{
		get { return SelectedUnitsTextProperty.GetValue(); }
		set { SelectedUnitsTextProperty.SetValue(value); }
	}

	public Property<string> TotalUnitsTextProperty
	{
		get { return _privateTotalUnitsTextProperty; }
	}

	public string TotalUnitsText
	{
		get { return TotalUnitsTextProperty.GetValue(); }
		set { TotalUnitsTextProperty.SetValue(value); }
	}

	public Property<string> CapacityTextProperty
	{
		get { return _privateCapacityTextProperty; }
	}

	public string CapacityText
	{
		get { return CapacityTextProperty.GetValue(); }
		set { CapacityTextProperty.SetValue(value); }
	}

	public Property<float> SelectedScrollValueProperty
	{
		get { return _privateSelectedScrollValueProperty; }
	}

	public float SelectedScrollValue
	{
		get { return SelectedScrollValueProperty.GetValue(); }
		set { SelectedScrollValueProperty.SetValue(value); }
	}

	public void ResetCount()
	{
		_unitsCount = 0;
		UpdateData();
	}

	public void UpdateBlock(long unitsCount, long capacity)
	{
		// Adds to the total rather than replacing it, while capacity is simply overwritten with
		// the latest value.
		_unitsCount += unitsCount;
		_capacity = capacity;

		UpdateData();
	}

	private void UpdateData()
	{
		// Fraction of capacity used: 3000 units of 12000 gives 0.25. With capacity 0 the float
		// division yields Infinity, or NaN when units are also 0.
		SelectedScrollValue = _unitsCount / (float)_capacity;
		SelectedUnitsText = Helper.FormatNumberWithSeparator(_unitsCount) + " ";
		TotalUnitsText = " "+Helper.FormatNumberWithSeparator(_capacity);
	}
}
