using EZData;

/// <summary>
/// The bar shown while the world map's kingdom data loads; Progress runs from 0 to 1.
/// </summary>
public class KingdomMapLoadingBar : Control
{
	private readonly Property<float> _privateProgressProperty = new Property<float>();

	public Property<float> ProgressProperty
	{
		get { return _privateProgressProperty; }
	}

	public float Progress
	{
		get { return ProgressProperty.GetValue(); }
		set { ProgressProperty.SetValue(value); }
	}
}
