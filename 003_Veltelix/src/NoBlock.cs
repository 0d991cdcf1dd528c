/*
 * Shows a message in the "Mail/Common/NoBlock" prefab, with the text held in a bindable property
 * that the constructor sets.
 */
using EZData;

public class NoBlock : DynamicControl
{
	public NoBlock(string msg)
		: base ("Mail/Common/NoBlock")
	{
		Text = msg;
	}

	#region Properties

	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<string> TextProperty
	{
		get { return this._privateTextProperty; }
	}

	public string Text
	{
		get { return this.TextProperty.GetValue(); }
		set { this.TextProperty.SetValue(value); }
	}

	#endregion
}
