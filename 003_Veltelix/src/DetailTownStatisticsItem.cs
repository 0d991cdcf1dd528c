/*
 * Shows one statistics row bound to its prefab through EZData properties. The constructor sets all
 * five values, and the setters change them later.
 */
using EZData;

/// <summary>
/// A row of a statistics list: caption, value and, for buildings, the level; Mark highlights it.
/// Type picks the row's look.
/// </summary>
public class DetailTownStatisticsItem : DynamicControl
{
	/// <summary>
	/// Type is kept as a plain int; this class gives it no meaning beyond passing it to the
	/// binding.
	/// </summary>
	private readonly Property<int> _privateTypeProperty = new Property<int>();
	private readonly Property<string> _privateCaptionProperty = new Property<string>();
	private readonly Property<string> _privateValueProperty = new Property<string>();
	private readonly Property<string> _privateLevelProperty = new Property<string>();
	private readonly Property<bool> _privateMarkProperty = new Property<bool>();

	/// <summary>
	/// The strings are shown exactly as given, so the caller formats the value and the level. Every
	/// row uses the same fixed prefab path.
	/// </summary>
	public DetailTownStatisticsItem(int type, string caption, string value, string level, bool mark)
		: base("BuildingsPanel/Castle/StatisticItems/DetailTownStatisticsItem")
	{
		Type = type;
		Caption = caption;
		Value = value;
		Level = level;
		Mark = mark;
	}

	public Property<int> TypeProperty { get { return _privateTypeProperty; } }
	public int Type { get { return TypeProperty.GetValue(); } set { TypeProperty.SetValue(value); } }

	public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
	public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }

	public Property<string> ValueProperty { get { return _privateValueProperty; } }
	public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }

	public Property<string> LevelProperty { get { return _privateLevelProperty; } }
	public string Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<bool> MarkProperty { get { return _privateMarkProperty; } }
	public bool Mark { get { return MarkProperty.GetValue(); } set { MarkProperty.SetValue(value); } }
}
