/// <summary>
/// The state numbers of a hero or counselor (HumanDataProvider.State): 1 is at home and free, 2 is
/// away (on a march or in a garrison).
/// </summary>
public static class HumanState
{
	public const int Free = 1;
	public const int Busy = 2;
}
