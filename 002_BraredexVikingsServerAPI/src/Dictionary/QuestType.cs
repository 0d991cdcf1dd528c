/*
 * Names what a quest asks the player to do, each as a fixed integer from 1 to 24, with 0 as
 * undefined.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
    public enum QuestType {
        Undefined = 0,
        Train = 1,
        BuildingBuild = 2,
        BuildingUpgrade = 3,
        BuildingMultiUpgrade = 4,
        TaskComplete = 5,
        HeroLevel = 6,
        AllianceJoin = 7,
        CityRename = 8,
        HeroRename = 9,
        RouletteUse = 10,
        BattleWinCity = 11,
        BattleSpyCity = 12,
        BattleUnitsKill = 13,
        ResearchLevel = 14,
        ResourceProduction = 15,
        CraftArmor = 16,
        CraftMaterial = 17,
        /// <summary>
        /// AttackLocation (18) and AttackAnyLocation (22) are separate values and not aliases, and
        /// the same holds for CollectResources and CollectResourcesFromUser.
        /// </summary>
        AttackLocation = 18,
        CompleteQuest = 19,
        CollectResources = 20,
        CollectResourcesFromUser = 21,
        AttackAnyLocation = 22,
        ClientQuest = 23, //для кв которые выполняются в клиенте и никакой информации не требуют процедер
        CraftJewelry = 24
    }
}
