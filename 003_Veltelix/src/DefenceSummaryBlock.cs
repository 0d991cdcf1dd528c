/*
 * Base for defence summary blocks in report mails, loaded from a prefab under the DefenceSummary
 * folder unless rootPath is set, with a bindable Victory flag.
 */
using EZData;

public abstract class DefenceSummaryBlock : DynamicControl
{
	protected const string BASE_FOLDER = "Mail/Report/Block/DefenceSummary/";

	private readonly Property<bool> _privateVictoryProperty = new Property<bool>(true);

	protected Data.ReportMailData Mail
	{
		get
		{
			return (Data != null) ? Data.Get<Data.ReportMailData>("mail") : null;
		}
	}

	public Property<bool> VictoryProperty
	{
		get
		{
			return _privateVictoryProperty;
		}
	}

	public bool Victory
	{
		get
		{
			return VictoryProperty.GetValue();
		}
		set
		{
			VictoryProperty.SetValue(value);
		}
	}

	protected DefenceSummaryBlock(string prefabName, bool rootPath = false)
		: base(((!rootPath) ? "Mail/Report/Block/DefenceSummary/" : string.Empty) + prefabName)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Any reason other than Dragon counts as victory; Mail must be non-null here, so Data
		// needs a "mail" entry first.
		Victory = Mail.DefenceSummary.Reason != Braredex.Vikings.Server.API.DefenceSummaryMailReason.Dragon;
	}
}
