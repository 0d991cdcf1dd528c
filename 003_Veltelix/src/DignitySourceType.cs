/// <summary>
/// Where a dignity comes from.
/// </summary>
public enum DignitySourceType
{
	EmperorKingdom = 0,
}
