namespace Braredex.Vikings.Server.API.Counselor
{
	/// <summary>
	/// Counselor quality grades, read from the counselor's "q" field. None is zero, so a hero (which has
	/// no quality) reads as None; NotInitialized stands for a counselor whose data has not arrived.
	/// Values are positional, so add new entries at the end.
	/// </summary>
	public enum CounselorQuality
	{
		NotInitialized = -1,
		None = 0,
		Common,
		Uncommon,
		Rare,
		Epic,
		Legendary,
		Unique,
		Shaman_1,
		Simple,
		Usual,
		Unusual,
		Magic,
		COMMON
	}
}
