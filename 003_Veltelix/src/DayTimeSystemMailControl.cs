/*
 * Shows a system mail's arrival time as bound text, set once when the block builds its controls.
 */
using EZData;

/// <summary>
/// The date and time a system mail came.
/// </summary>
public class DayTimeSystemMailControl : SystemCommonBlock
{
	private readonly Property<string> _privateDateProperty = new Property<string>();

	public DayTimeSystemMailControl() : base("DayTimeBlock")
	{
	}

	public Property<string> DateProperty { get { return _privateDateProperty; } }

	public string Date
	{
		get { return DateProperty.GetValue(); }
		set { DateProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Formats to the minute in 24-hour form; seconds are dropped.
		Date = Mail.Date.ToString("yyyy-MM-dd HH:mm");
	}
}
