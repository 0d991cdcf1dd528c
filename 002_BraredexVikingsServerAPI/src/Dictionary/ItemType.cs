namespace Braredex.Vikings.Server.API.Dictionary {
    public enum ItemType {
        /// <summary>
        /// Item kind codes are shared by client and server and stored with items; never renumber or
        /// reuse one.
        /// </summary>
        Undefined = 0,
        MoveBuilding = 1,
        HeroXp = 2,
        HeroXpBonus = 3,
        HeroPointsClear = 4,
        RefreshRegularTask = 5,
        RefreshAllianceTask = 6,
        RefreshVipTask = 7,
        CityMoveRandom = 8,
        CityMove = 9,
        UserRename = 10,
        HeroRename = 11,
        CityRename = 12,
        HeroSkin = 13,
        AllianceRename = 14,
        UsageReduceResource = 15,
        /// <summary>
        /// The Production codes 16 to 20 are timed boosts, while the Resource codes 24 to 28 grant
        /// the resource itself.
        /// </summary>
        ProductionFood = 16,
        ProductionWood = 17,
        ProductionMetal = 18,
        ProductionStone = 19,
        ProductionSilver = 20,
        CityInventoryIncrease = 21,
        BuildingDestroy = 22,
        BookmarkIncreaseQuatity = 23,
        ResourceFood = 24,
        ResourceWood = 25,
        ResourceMetal = 26,
        ResourceStone = 27,
        ResourceSilver = 28,
        Fishka = 29,
        SpeedUp = 30,
        SpeedUpMarch = 31,
        NonAggression = 32,
        AttackIncrease = 33,
        DefenceIncrease = 34,
        MarchUnitsQuantity = 35,
        MarchReturn = 36,
        Vip = 37,
        ItemsContainer = 38,
        AllianceUpdateGerb = 39,
        ProductionResources = 40,
        VipActivate = 41,
        /// <summary>
        /// Removal of this item is tied to the CastleLevelRemoveNewbieTeleportItem constant.
        /// </summary>
        NewbieTeleport = 42,
        UserAvatar = 43,
        Material = 44,
        RandomMaterial = 45,
        ExploreIncrese = 46,
        MarchSpeed = 47,
        TrainSpeed = 48,
        ConstructSpeed = 49,
        ConstructQuantityIncrease = 50,
        ExploreQuantityIncrease = 51,
        MilitaryBlockBuild = 52,
        AssaultExtend = 53,
        AddSpellPower = 54,
        HeroFantom = 55,
        JewelryRemove = 56,
        RandomJewelry = 57,
        CitySkin = 58,
        AttackIncreaseMonster = 59,
        ItemPresentContainer = 60,
        ItemKingdomBattleTeleport = 61,
        ItemKingdomBattleHome = 62,
        PointsForSet = 63,
        ActivateSet = 64,
        ChangeFraction = 65,
        Act = 66,
        AllianceSpeedup = 67,
        AllianceCityRename = 68,
        RestoreSpellPower = 69,
        /// <summary>
        /// Alliance resource items 70 to 74 follow the same resource order as 24 to 28 but credit
        /// the alliance.
        /// </summary>
        AllianceResourceFood = 70,
        AllianceResourceWood = 71,
        AllianceResourceMetal = 72,
        AllianceResourceStone = 73,
        AllianceResourceSilver = 74,
        AllianceCityCannon = 75
    }
}
