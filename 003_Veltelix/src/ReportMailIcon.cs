/// <summary>
/// The picture of a report in the mail list, by what happened; the numbers index the list item's
/// icon sprites (alliance battle mails use 0/1 for attacks and 6/7 for espionage).
/// </summary>
public enum ReportMailIcon
{
	AttackSupremacyWin = 0,
	AttackSupremacyFail = 1,
	DefenceSupremacyWin = 2,
	DefenceSupremacyFail = 3,
	ReinforcementsIncome = 4,
	ReinforcementsOutcome = 5,
	SpyAttackWin = 6,
	SpyAttackFail = 7,
	SpyDefenceWin = 8,
	SpyDefenceFail = 9,
	ResourcessIncome = 10,
	ResourcessOutcome = 11,
	PveAttackSuccess = 12,
	PveAttackUnsuccess = 13,
	HarvestResourcesFromOutpost = 14,
	UrdBank = 15,
	UseScanShield = 16
}
