using EZData;

/// <summary>
/// Dialog block with one button; subclasses override ButtonClick for its action.
/// </summary>
public class OneButtonBlock : DialogControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	/// <summary>
	/// A null or empty prefab name falls back to the default World/OneButtonBlock prefab.
	/// </summary>
	public OneButtonBlock(string prefabName = null)
		: base(string.IsNullOrEmpty(prefabName) ? "World/OneButtonBlock" : prefabName)
	{
	}

	public Property<string> TextProperty
	{
		get { return this._privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	public virtual void ButtonClick()
	{
	}
}
