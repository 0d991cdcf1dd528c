/*
 * Lists the kinds of achievement as int-backed enum members, numbered implicitly from 0 in
 * declaration order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum AchievementType: int
    {
        /// <summary>
        /// Undefined is 0, the default of an unset field, so every real kind is 1 or more.
        /// </summary>
        Undefined,
        Quests,
        HeroLevel,
        ResourceCollection,
        FoodCollection,
        WoodCollection,
        StoneCollection,
        MetalCollection,
        SilverCollection,
        WarriorTrain,
        AssassinTrain,
        ArcherTrain,
        CavalryTrain,
        SiegeTrain,
        SpyTrain,
        Construction,
        Upgrade,
        Win,
        Spy,
        Top10,
        RegularTasks,
        ClanTasks,
        Research,
        Trade,
        Gathering,
        /// <summary>
        /// Crafting is 25; new kinds added after it leave every existing number unchanged.
        /// </summary>
        Crafting
    }
}
