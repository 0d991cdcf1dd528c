/// <summary>
/// Bordered background container of fixed size, 566 by 440 unless a subclass passes another size.
/// </summary>
public class JewelryGetStonesBackground : FixedSizeDynamicContent
{
	public JewelryGetStonesBackground() : base("EmptyControlWithBackgroundAndBorder", new Point(566, 440))
	{
	}

	protected JewelryGetStonesBackground(Point p) : base("EmptyControlWithBackgroundAndBorder", p)
	{
	}
}
