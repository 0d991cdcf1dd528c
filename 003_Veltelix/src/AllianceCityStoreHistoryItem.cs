using Data;
using EZData;

/// <summary>
/// One record of the alliance city storehouse history.
/// </summary>
public class AllianceCityStoreHistoryItem : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public AllianceCityStoreHistoryItem(ResourceHistoryData data) : base("AllianceCity/AllianceCityStoreHistoryItem")
	{
		HistoryData = data;
		Text = data.Key;
	}

	public ResourceHistoryData HistoryData { get; private set; }

	public Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}
}
