/// <summary>
/// What the report of a foreign march shows, by the watchtower level it needs: the sender's avatar
/// and name from level 3, the share of troops with the time from level 9.
/// </summary>
public enum MarchValue
{
	AvatarAndName = 3,
	PercentWithTime = 9,
}
