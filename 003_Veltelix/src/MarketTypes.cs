/// <summary>
/// The two sections of the clan store: what the clan has for sale and the catalogue it procures
/// from.
/// </summary>
public enum MarketTypes
{
	Trading,
	Catalog,
}
