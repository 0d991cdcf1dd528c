using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Ordered like AllianceBonusType except that the DecreaseCostResearch group, at 16–20, comes
    /// before DecreaseCostConversion, at 21–25. The integers of the two enums therefore do not line
    /// up in that range.
    /// </summary>
    public enum AllianceResearchType: int
    {
        Undefined,
        FoodSpeedConversion,
        WoodSpeedConversion,
        StoneSpeedConversion,
        MetalSpeedConversion,
        SilverSpeedConversion,
        FoodSpeedConversion2,
        WoodSpeedConversion2,
        StoneSpeedConversion2,
        MetalSpeedConversion2,
        SilverSpeedConversion2,
        FoodMaxConversion,
        WoodMaxConversion,
        StoneMaxConversion,
        MetalMaxConversion,
        SilverMaxConversion,
        /// <summary>
        /// Values 16–20 here; in AllianceBonusType these positions hold the Conversion cost group.
        /// </summary>
        FoodDecreaseCostResearch,
        WoodDecreaseCostResearch,
        StoneDecreaseCostResearch,
        MetalDecreaseCostResearch,
        SilverDecreaseCostResearch,
        /// <summary>
        /// Values 21–25 here; in AllianceBonusType these positions hold the Research cost group.
        /// </summary>
        FoodDecreaseCostConversion,
        WoodDecreaseCostConversion,
        StoneDecreaseCostConversion,
        MetalDecreaseCostConversion,
        SilverDecreaseCostConversion,
        FoodDecreaseCostConstruction,
        WoodDecreaseCostConstruction,
        StoneDecreaseCostConstruction,
        MetalDecreaseCostConstruction,
        SendResourcesIncrease,
        SendResourcesIncrease2,
        ConstructionSpeed,
        ConstructionSpeed2,
        ResearchSpeed,
        ResearchSpeed2,
        TaxRateDecrease,
        MarchSpeedupIncrease,
        MembersCount,
        MarchMilitarySpeed,
        TrainSpeed,
        LazaretRecoverSpeedup,
        MarchUnits,
        DamageMelee,
        DefenceMelee,
        DamageRange,
        DefenceRange,
        DamageKiller,
        DefenceKiller,
        DamageSiege,
        DefenceSiege,
        DamageCavalry,
        DefenceCavalry,
        DamageSpy,
        DefenceSpy,
        AssaultUnits,
        DefenderUnits,
        DamageUnitsInAttack,
        DefenseUnitsInAttack,
        HealthUnitsInAttack,
        DamageUnitsInDefense,
        DefenseUnitsInDefense,
        HealthUnitsInDefense,
        TrainQuantity,
        TrainSpeed2,
        LazaretQuantity,
        AssaultUnits2,
        MarchUnits2,
        DefenceUnits,
        HealthUnits,
        DefenceEnemyDecrease,
        HealthEnemyDecrease,
        MarchUnits3,
        AttackUnits,
        AttackEnemyDecrease
    }
}
