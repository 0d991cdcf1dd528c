/*
 * Turns one storehouse history record into a single line of text when the item is built, and keeps
 * that line in a Property that Text reads and writes.
 */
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
		// Who sent what to the storehouse.
		var sent = new System.Collections.Generic.List<string>();
		foreach (CityResourceData resource in data.Resources)
		{
			sent.Add(resource.AllianceResourceId + " " + Helper.ConvertDoubleNumberToString(resource.Value));
		}
		// When the record has no user, its Key is shown in place of a sender name; the line is
		// then a colon followed by each resource id and value, separated by commas.
		Text = (data.User != null ? DataHelper.GetUserName(data.User) : data.Key) + ": " + string.Join(", ", sent.ToArray());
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
