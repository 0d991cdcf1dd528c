using EZData;

/// <summary>
/// The "details" switch under a report: a click expands or folds the details below it and tells
/// StateChanged.
/// </summary>
public class ReportMailDetails : DynamicControl
{
	private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();
	private readonly Property<bool> _privateHasHeaderProperty = new Property<bool>();
	private readonly Property<string> _privateHeaderCaptionProperty = new Property<string>();

	public ReportMailDetails(bool isArmy = false, bool hasHeader = true, string headerCaption = null, bool IncludeWatchtowerLevel = true)
		: base("Mail/Report/Block/ReportMailDetails")
	{
		IsArmy = isArmy;
		HasHeader = hasHeader;
		HeaderCaption = headerCaption;
		this.IncludeWatchtowerLevel = IncludeWatchtowerLevel;
	}

	/// <summary>
	/// True when the switch folds the details of a march rather than of a report.
	/// </summary>
	public bool IsArmy { get; private set; }

	public bool IncludeWatchtowerLevel { get; private set; }

	public event ParameterHandler<bool> StateChanged;

	public Property<bool> IsExpandedProperty { get { return _privateIsExpandedProperty; } }

	public bool IsExpanded
	{
		get { return IsExpandedProperty.GetValue(); }
		set { IsExpandedProperty.SetValue(value); }
	}

	public Property<bool> HasHeaderProperty { get { return _privateHasHeaderProperty; } }

	public bool HasHeader
	{
		get { return HasHeaderProperty.GetValue(); }
		set { HasHeaderProperty.SetValue(value); }
	}

	public Property<string> HeaderCaptionProperty { get { return _privateHeaderCaptionProperty; } }

	public string HeaderCaption
	{
		get { return HeaderCaptionProperty.GetValue(); }
		set { HeaderCaptionProperty.SetValue(value); }
	}

	public void ToggleClick()
	{
		IsExpanded = !IsExpanded;
		if (StateChanged != null)
			StateChanged(IsExpanded);
	}
}
