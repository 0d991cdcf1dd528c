/// <summary>
/// What a mining effect applies to; All is the combined entry.
/// </summary>
public enum MiningType
{
	All = 0,
	Resources = 1,
	Gold = 2,
}
