/// <summary>
/// The branch of a unit improvement in the gym tree.
/// </summary>
public enum UnitsImproveCategory
{
	Attack = 0,
	Defense = 1,
}
