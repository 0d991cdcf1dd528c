/// <summary>
/// Bordered background container of fixed size, 566 by 440 unless a subclass passes another size.
/// </summary>
public class DisassembleAlertBackground : FixedSizeDynamicContent
{
	public DisassembleAlertBackground() : base("EmptyControlWithBackgroundAndBorder", new Point(566, 440))
	{
	}

	protected DisassembleAlertBackground(Point p) : base("EmptyControlWithBackgroundAndBorder", p)
	{
	}
}
