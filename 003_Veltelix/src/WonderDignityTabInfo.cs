using EZData;

/// <summary>
/// Header text of a place of power's titles list.
/// </summary>
public class WonderDignityTabInfo : DynamicControl
{
	private readonly Property<string> _privateInfoProperty = new Property<string>();

	public WonderDignityTabInfo() : base("WorldWonder/WonderDignityTabInfo")
	{
	}

	public Property<string> InfoProperty
	{
		get { return _privateInfoProperty; }
	}

	public string Info
	{
		get { return InfoProperty.GetValue(); }
		set { InfoProperty.SetValue(value); }
	}
}
