/*
 * Subclasses such as BuildingBonusItem fill the bindable texts, icon and bar values. The
 * IoC-resolved helper supplies the colours, plus sign, distance suffix and preferred size.
 * GetStringByValueType builds the value text from [colour]…[-] runs.
 */
using EZData;

/// <summary>
/// One row of a bonus block: icon, bonus name, the value (with the gain of the next level) and an
/// optional bar of the current and next values.
/// </summary>
public class BonusBlockItem : DynamicControl
{
	/// <summary>
	/// How GetStringByValueType writes a value.
	/// </summary>
	public enum BonusValueType
	{
		/// <summary>
		/// None gives an empty string.
		/// </summary>
		None,
		/// <summary>
		/// General shows nextValue alone and never appends a gain run.
		/// </summary>
		General,
		/// <summary>
		/// Percentage passes true as the percent flag of FormatNumberWithSeparator, for both the
		/// value and the gain.
		/// </summary>
		Percentage,
		/// <summary>
		/// Km appends the helper's Distance suffix to both the value and the gain.
		/// </summary>
		Km,
		Text,
		/// <summary>
		/// Text and Count have no branch of their own, so they are written as plain numbers with a
		/// gain run.
		/// </summary>
		Count,
	}

	protected readonly IBonusBlockItemHelper _helper;

	private readonly Property<string> _privateBonusTextProperty = new Property<string>();
	private readonly Property<string> _privateBonusIconNameProperty = new Property<string>();
	private readonly Property<string> _privateCurrentBonusValueProperty = new Property<string>();
	private readonly Property<bool> _privateBottomLineVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateIsScrollBarProperty = new Property<bool>();
	private readonly Property<float> _privateCurrentBonusScrollValueProperty = new Property<float>();
	private readonly Property<float> _privateNextBonusScrollValueProperty = new Property<float>();

	public BonusBlockItem(string prefabName = "Blocks/BonusItem")
		: base(prefabName)
	{
		// Resolved once per row. Subclasses reach the helper through this protected field.
		_helper = IoCSetup.Resolve<IBonusBlockItemHelper>();
	}

	public Property<string> BonusTextProperty { get { return _privateBonusTextProperty; } }
	public string BonusText { get { return BonusTextProperty.GetValue(); } set { BonusTextProperty.SetValue(value); } }

	public Property<string> BonusIconNameProperty { get { return _privateBonusIconNameProperty; } }
	public string BonusIconName { get { return BonusIconNameProperty.GetValue(); } set { BonusIconNameProperty.SetValue(value); } }

	public Property<string> CurrentBonusValueProperty { get { return _privateCurrentBonusValueProperty; } }
	public string CurrentBonusValue { get { return CurrentBonusValueProperty.GetValue(); } set { CurrentBonusValueProperty.SetValue(value); } }

	public Property<bool> BottomLineVisibleProperty { get { return _privateBottomLineVisibleProperty; } }
	public bool BottomLineVisible { get { return BottomLineVisibleProperty.GetValue(); } set { BottomLineVisibleProperty.SetValue(value); } }

	public Property<bool> IsScrollBarProperty { get { return _privateIsScrollBarProperty; } }
	public bool IsScrollBar { get { return IsScrollBarProperty.GetValue(); } set { IsScrollBarProperty.SetValue(value); } }

	public Property<float> CurrentBonusScrollValueProperty { get { return _privateCurrentBonusScrollValueProperty; } }
	public float CurrentBonusScrollValue { get { return CurrentBonusScrollValueProperty.GetValue(); } set { CurrentBonusScrollValueProperty.SetValue(value); } }

	public Property<float> NextBonusScrollValueProperty { get { return _privateNextBonusScrollValueProperty; } }
	public float NextBonusScrollValue { get { return NextBonusScrollValueProperty.GetValue(); } set { NextBonusScrollValueProperty.SetValue(value); } }

	public override Point PreferableSize
	{
		// The helper gets this row and the base size and decides the final size.
		get { return _helper.PreferableSize(this, base.PreferableSize); }
	}

	/// <summary>
	/// The value in the default colour, then the gain to the next value in the improve colour
	/// ("10% + 5%"); a General value shows the next value alone. A negative value gives nothing.
	/// </summary>
	protected virtual string GetStringByValueType(float value, float nextValue, BonusValueType valueType, bool needPlus, bool needX = false)
	{
		// Only value is checked; a negative nextValue still passes. With valueType General, a
		// negative current value hides the row's text even when nextValue is positive.
		if (value < 0 || valueType == BonusValueType.None)
			return string.Empty;

		bool percent = valueType == BonusValueType.Percentage;
		string suffix = valueType == BonusValueType.Km ? _helper.Distance : string.Empty;
		// The text is the default colour tag, an optional "x", the optional plus sign, the
		// formatted number and the suffix, then [-]. For example, Percentage with value 10 and
		// next 15 gives the default run for 10, followed by an improve run for 5.
		string text = string.Format("[{0}]{1}{2}{3}{4}[-]", _helper.DefaultColor, needX ? "x" : string.Empty,
			needPlus ? _helper.PlusSign : string.Empty,
			Helper.FormatNumberWithSeparator(valueType == BonusValueType.General ? nextValue : value, ",", percent), suffix);
		// The gain run appears only when nextValue is greater than value. At the maximum level,
		// nextLevel equals level, so equal values show the plain value alone.
		if (valueType != BonusValueType.General && nextValue > value)
		{
			text += string.Format("[{0}] {1}{2}{3}[-]", _helper.ImproveColor, _helper.PlusSign,
				Helper.FormatNumberWithSeparator(nextValue - value, ",", percent), suffix);
		}
		return text;
	}
}
