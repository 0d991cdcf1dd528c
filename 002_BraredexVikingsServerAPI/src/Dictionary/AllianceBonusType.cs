/*
 * Enumerates alliance research bonuses as int-backed members, numbered implicitly from 0 in
 * declaration order up to ResearchAttackEnemyDecrease at 74. Most groups repeat one effect across
 * the resources in the fixed order Food, Wood, Stone, Metal, Silver.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum AllianceBonusType: int
    {
        /// <summary>
        /// Undefined takes 0, the default of an unset field, so every real bonus is 1 or more.
        /// </summary>
        Undefined,
        /// <summary>
        /// Each five-member block keeps the resource order, so ResearchWoodSpeedConversion is 2 and
        /// its second-tier twin ResearchWoodSpeedConversion2 is 7, five places later.
        /// </summary>
        ResearchFoodSpeedConversion,
        ResearchWoodSpeedConversion,
        ResearchStoneSpeedConversion,
        ResearchMetalSpeedConversion,
        ResearchSilverSpeedConversion,
        ResearchFoodSpeedConversion2,
        ResearchWoodSpeedConversion2,
        ResearchStoneSpeedConversion2,
        ResearchMetalSpeedConversion2,
        ResearchSilverSpeedConversion2,
        ResearchFoodMaxConversion,
        ResearchWoodMaxConversion,
        ResearchStoneMaxConversion,
        ResearchMetalMaxConversion,
        ResearchSilverMaxConversion,
        ResearchFoodDecreaseCostConversion,
        ResearchWoodDecreaseCostConversion,
        ResearchStoneDecreaseCostConversion,
        ResearchMetalDecreaseCostConversion,
        ResearchSilverDecreaseCostConversion,
        ResearchFoodDecreaseCostResearch,
        ResearchWoodDecreaseCostResearch,
        ResearchStoneDecreaseCostResearch,
        ResearchMetalDecreaseCostResearch,
        ResearchSilverDecreaseCostResearch,
        /// <summary>
        /// This block has four members and no Silver one, so ResearchSendResourcesIncrease after it
        /// is 30, not 31.
        /// </summary>
        ResearchFoodDecreaseCostConstruction,
        ResearchWoodDecreaseCostConstruction,
        ResearchStoneDecreaseCostConstruction,
        ResearchMetalDecreaseCostConstruction,
        ResearchSendResourcesIncrease,
        ResearchSendResourcesIncrease2,
        ResearchConstructionSpeed,
        ResearchConstructionSpeed2,
        ResearchResearchSpeed,
        ResearchResearchSpeed2,
        ResearchTaxRateDecrease,
        ResearchMarchSpeedupIncrease,
        ResearchMembersCount,
        ResearchMarchMilitarySpeed,
        /// <summary>
        /// A second-tier member need not sit next to its first: ResearchTrainSpeed is 40, while
        /// ResearchTrainSpeed2 is 64.
        /// </summary>
        ResearchTrainSpeed,
        ResearchLazaretRecoverSpeedup,
        ResearchMarchUnits,
        ResearchDamageMelee,
        ResearchDefenceMelee,
        ResearchDamageRange,
        ResearchDefenceRange,
        ResearchDamageKiller,
        ResearchDefenceKiller,
        ResearchDamageSiege,
        ResearchDefenceSiege,
        ResearchDamageCavalry,
        ResearchDefenceCavalry,
        ResearchDamageSpy,
        ResearchDefenceSpy,
        ResearchAssaultUnits,
        ResearchDefenderUnits,
        ResearchDamageUnitsInAttack,
        ResearchDefenseUnitsInAttack,
        ResearchHealthUnitsInAttack,
        ResearchDamageUnitsInDefense,
        ResearchDefenseUnitsInDefense,
        ResearchHealthUnitsInDefense,
        ResearchTrainQuantity,
        ResearchTrainSpeed2,
        ResearchLazaretQuantity,
        ResearchAssaultUnits2,
        ResearchMarchUnits2,
        ResearchDefenceUnits,
        ResearchHealthUnits,
        ResearchDefenceEnemyDecrease,
        ResearchHealthEnemyDecrease,
        ResearchMarchUnits3,
        ResearchAttackUnits,
        /// <summary>
        /// New members belong after this one, because inserting earlier shifts the number of every
        /// later member.
        /// </summary>
        ResearchAttackEnemyDecrease
    }
}
