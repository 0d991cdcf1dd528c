/// <summary>
/// What a bonus row of an upgrade shows: the hero's or the counselor's experience, the power, or
/// the upgrade's own value.
/// </summary>
public enum ResearchBonusType
{
	Xp,
	CounselorXp,
	Power,
	Value,
}
