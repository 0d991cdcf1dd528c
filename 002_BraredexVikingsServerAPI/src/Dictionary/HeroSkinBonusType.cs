/*
 * Names the stat that a hero skin bonus raises: various speeds, unit attack or defense, maximum
 * energy, or march load.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
    public enum HeroSkinBonusType {
        Undefined = 0,
        ResearchSpeed = 1,
        ConstructionSpeed = 2,
        MarchSpeed = 3,
        MiningSpeed = 4,
        UnitDefense = 5,
        UnitAttack = 6,
        TrainSpeed = 7,
        SpellPowerRestoreSpeed = 8,
        MaxEnergy = 9,
        MarchLoad = 10
    }
}
