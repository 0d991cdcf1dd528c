namespace Braredex.Vikings.Server.API.Dictionary {
    /// <summary>
    /// Типы характеристик юзера.
    /// </summary>
    public enum CharacterType {
        /// <summary>
        /// User characteristic codes, exchanged between client and server as fixed numbers. Add new
        /// codes at the end and keep Undefined at 0 as the value of an unset field.
        /// </summary>
        Undefined = 0,
        Explore = 1,
        Construction = 2,
        ProductionSilver = 3,
        ProductionFood = 4,
        MarchLoad = 5,
        DefenceAllUnits = 6,
        HealthAllUnits = 7,
        DamageMelee = 8,
        DamageRange = 9,
        DamageCavalry = 10,
        DamageKiller = 11,
        DamageSiege = 12,
        MarchSpeed = 13,
        MarchMiningResources = 14,
        MarchMiningGold = 15,
        DamageScout = 16,
        ProductionWood = 17,
        ProductionStone = 18,
        MaxHeroSpellPower = 19,
        RestoreSpellPower = 20,
        ProductionMetal = 21,
        Train = 22,
        HeroXp = 23,
        /// <summary>
        /// Defence and Health codes per unit kind (24 to 35) come after the Damage codes and were
        /// not placed next to them, so the order does not group by unit kind.
        /// </summary>
        DefenceMelee = 24,
        DefenceRange = 25,
        DefenceKiller = 26,
        DefenceSiege = 27,
        DefenceCavalry = 28,
        HealthMelee = 29,
        HealthRange = 30,
        HealthKiller = 31,
        HealthSiege = 32,
        HealthCavalry = 33,
        DefenceSpy = 34,
        HealthSpy = 35,
        AttackIncreasekMonstr = 36,
        MonstrDefenceDecrease = 37,
        ConsumptionSpellPower = 38,
        /// <summary>
        /// Codes 39 to 44 split attack, defence and health by whether the user is defending or
        /// attacking.
        /// </summary>
        AttackDuringDefence = 39,
        DefenceDuringDefence = 40,
        HealthDuringDefence = 41,
        AttackDuringAttack = 42,
        DefenceDuringAttack = 43,
        HealthDuringAttack = 44,
        AssaultCapacity = 45,
    }
}
