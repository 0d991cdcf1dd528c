namespace Braredex.Vikings.Server.API.Dictionary {
    public enum HeroSkillsType {
        /// <summary>
        /// Hero skill codes are fixed numbers. Several names share a name with CharacterType
        /// members but have different values, so never cast one enum to the other.
        /// </summary>
        Undefined = 0,
        ProductionFood = 1,
        ProductionWood = 2,
        ProductionMetal = 3,
        ProductionStone = 4,
        Construction = 5,
        Explore = 6,
        DamageMelee = 7,
        DamageRange = 8,
        DamageKiller = 9,
        DamageSiege = 10,
        DamageCavalry = 11,
        DamageSpy = 12,
        DamageAllUnits = 13,
        DefenceAllUnits = 14,
        HealthAllUnits = 15,
        MarchSpeed = 16,
        MarchLoad = 17,
        MarchMiningResources = 18,
        Train = 19,
        Craft = 20,
        ProductionSilver = 21,
        MonstrDefenceDecrease = 22,
        RestoreSpellPower = 23,
        ConsumptionSpellPower = 24,
        AttackIncreasekMonstr = 25,
        MaximumSpellPower = 26,
        AttackSeriesCount = 27,
        UnitConsumptionDecr = 28,
        ResourceProduction = 29,
        ConstructionCost = 30,
        ResearchCost = 31,
        StorageCapacity = 32,
        TrainQueue = 33,
        TrainCost = 34,
        /// <summary>
        /// Defence (35 to 40) and Health (41 to 46) come in the order melee, range, cavalry,
        /// killer, siege, spy, which differs from the order of the Damage codes (7 to 12).
        /// </summary>
        DefenceMelee = 35,
        DefenceRange = 36,
        DefenceCavalry = 37,
        DefenceKiller = 38,
        DefenceSiege = 39,
        DefenceSpy = 40,
        HealthMelee = 41,
        HealthRange = 42,
        HealthCavalry = 43,
        HealthKiller = 44,
        HealthSiege = 45,
        HealthSpy = 46,
        /// <summary>
        /// Codes 47 to 49 lower the enemy's stats rather than raising the hero's own.
        /// </summary>
        EnemyDefenceDecr = 47,
        EnemyAttackDecr = 48,
        EnemyHealthDecr = 49,
        AssaultAttack = 50,
        AssaultCapacity = 51,
        MarchMiningGold = 52
    }
}
