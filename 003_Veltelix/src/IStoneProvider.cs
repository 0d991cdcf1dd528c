/// <summary>
/// A kind of stone (jewels or runes) as far as its texts go.
/// </summary>
public interface IStoneProvider
{
	IStoneTextProvider TextProvider { get; }
}
