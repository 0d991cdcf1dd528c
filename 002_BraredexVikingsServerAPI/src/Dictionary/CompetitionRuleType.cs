/*
 * Names each action a competition can count, as a fixed integer from 1 to 49. The tier 5 entries
 * sit apart from tiers 1 to 4, for example TrainTier4 is 4 but TrainTier5 is 34. So a tier's value
 * cannot be worked out from its group's first value.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
	public enum CompetitionRuleType {
		Undefined = 0,
		TrainTier1 = 1,
		TrainTier2 = 2,
		TrainTier3 = 3,
		TrainTier4 = 4,
		GainPowerBuilding = 5,
		GainPowerResearch = 6,
		/// <summary>
		/// Gains from locations and gains from users list the resources in the same order, so each
		/// user entry equals its location entry plus 5. For example, food from locations is 7 and
		/// food from users is 12.
		/// </summary>
		GainFoodFromLocations = 7,
		GainWoodFromLocations = 8,
		GainMetalFromLocations = 9,
		GainStoneFromLocations = 10,
		GainSilverFromLocations = 11,
		GainFoodFromUsers = 12,
		GainWoodFromUsers = 13,
		GainMetalFromUsers = 14,
		GainStoneFromUsers = 15,
		GainSilverFromUsers = 16,
		KillTier1 = 17,
		KillTier2 = 18,
		KillTier3 = 19,
		KillTier4 = 20,
		CompleteTask1 = 21,
		CompleteTask2 = 22,
		CompleteTask3 = 23,
		CompleteTask4 = 24,
		CompleteTask5 = 25,
		CompleteTask6 = 26,
		OpenDailyBonusChest = 27,
		AttackMonster1 = 28,
		AttackMonster2 = 29,
		AttackMonster3 = 30,
		AttackMonster4 = 31,
		AttackMonster5 = 32,
		AttackMonster6 = 33,
		TrainTier5 = 34,
		KillTier5 = 35,
        GainGoldFromLocations = 36,
        RemoveLazaretTier1 = 37,
        RemoveLazaretTier2 = 38,
        RemoveLazaretTier3 = 39,
        RemoveLazaretTier4 = 40,
        RemoveLazaretTier5 = 41,
        RecoverUnitsTier1 = 42,
        RecoverUnitsTier2 = 43,
        RecoverUnitsTier3 = 44,
        RecoverUnitsTier4 = 45,
        RecoverUnitsTier5 = 46,
        AllianceCityConstruct = 47,
        AllianceCityExplore = 48,
        AllianceCityConvert = 49
	}
}
