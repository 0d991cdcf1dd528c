/*
 * Fills the report head's action text from the panel caption and its date as a minute-precision
 * string, both bound through EZData properties for the prefab.
 */
using EZData;

/// <summary>
/// The head of a report: what happened and when.
/// </summary>
public class ReportMailShortInfo : ReportMailBattleBlock
{
	private readonly Property<string> _privateDateProperty = new Property<string>();

	public ReportMailShortInfo() : base("ReportMailShortInfo")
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
		// Without a mail both fields keep their defaults.
		if (Mail == null)
			return;
		ActionText = PanelCaption;
		// Custom format: four-digit year, month and day, then hours on the 24-hour clock and
		// minutes, no seconds.
		Date = Mail.Date.ToString("yyyy-MM-dd HH:mm");
	}
}
