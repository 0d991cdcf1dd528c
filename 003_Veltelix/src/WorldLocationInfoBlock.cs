using EZData;

/// <summary>
/// What a resource location still holds.
/// </summary>
public class WorldLocationInfoBlock : DialogControl
{
	private readonly Property<string> _privateQuantityProperty = new Property<string>();

	public WorldLocationInfoBlock() : base("World/WorldLocationInfoBlock")
	{
	}

	public Property<string> QuantityProperty { get { return _privateQuantityProperty; } }
	public string Quantity { get { return QuantityProperty.GetValue(); } set { QuantityProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Set once on creation. Data and its WorldLocation must be set by then.
		Quantity = Helper.FormatNumberWithSeparator(Data.WorldLocation.Data.ResourceQuantity);
	}
}
