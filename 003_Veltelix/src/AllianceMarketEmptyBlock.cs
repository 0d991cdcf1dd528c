using EZData;

/// <summary>
/// The message in the middle of an empty clan store or catalogue.
/// </summary>
public class AllianceMarketEmptyBlock : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public AllianceMarketEmptyBlock(string text, string prefabName) : base(string.IsNullOrEmpty(prefabName) ? "Mail/Common/NoBlock" : prefabName)
	{
		Text = text;
	}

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
