/*
 * Identifies each tunable game setting of the server by a fixed integer from 0 to 91, with no gaps
 * and no two names sharing a value. Entries 0 to 60 carry a System.ComponentModel Description
 * attribute whose text, mostly in Russian, says what the setting means; reading that text takes
 * reflection on the enum field. Every number is set explicitly, so moving lines leaves the values
 * unchanged. Editing a number changes which name a cast or parsed integer resolves to.
 */
using System.ComponentModel;

namespace Braredex.Vikings.Server.API.Dictionary {
    public enum CommonConstants {
		[Description("время обновления тасок.")]
		ResetTasksTime = 0,
		/// <summary>
		/// ValorPointsPerHelp pairs with LoyaltyPointsPerHelp (21): by their descriptions, the
		/// alliance gets valor points and the user gets loyalty points for helping a clan member.
		/// The daily caps for these are MaxValorPoints (23) and MaxLoyaltyPoints (22).
		/// </summary>
		[Description("получает альянс за помощь соклановцу")]
		ValorPointsPerHelp = 1,
		[Description("If process has seconds less then FreeSpeedupSeconds can be completed.")]
		FreeSpeedupSeconds = 2,
		[Description("деньги при создании юзера")]
		StartMoney = 3,
		[Description("уровень города для удаления телепорта новичка")]
		CastleLevelRemoveNewbieTeleportItem = 4,
		[Description("мин расст до локации квеста обучалки")]
		AttackEnemyStudyMinRadius = 5,
		[Description("время ускорения процесса в помощи в секундах")]
		HelpRequestSeconds = 6,
		[Description("Price for creating Alliance")]
		AllianceCreatePrice = 7,
		/// <summary>
		/// HelpRequestPercent (8) and HelpRequestSeconds (6) both describe how far a help speeds up
		/// a process, one as a percentage and the other in seconds.
		/// </summary>
		[Description("время ускорения процесса в помощи в процентах")]
		HelpRequestPercent = 8,
		[Description("коэффициент дробления в симуляторе боя")]
		BattleBreaking = 9,
		[Description("Кол-во процентов восстановления юнитов в лазарет")]
		RecoverLazaret = 10,
		[Description("Скорость марша с ресурсами")]
		SupportMarchSpeed = 11,
		[Description("базовая броня в симуляторе боя")]
		BaseDefend = 12,
		[Description("базовое кол-во маршей в штурме")]
		BaseMarchesInAssault = 13,
		[Description("максимальный кол-во маршей в штурме")]
		MaxMarchesInAssault = 14,
		[Description("кол-во слотов в городе для армора")]
		MaxArmors = 15,
		[Description("макс кол-во истории заказов")]
		HistoryAllianceShop = 16,
		[Description("макс кол-во букмарков")]
		Bookmarks = 17,
		[Description("золото за подключение фейсбук")]
		FbConnectMoney = 18,
		[Description("кол-во секунд пакта")]
		NonAggressionSeconds = 19,
		[Description("время обновления мест в рейтинге ивентов")]
        UpdateEventPlacesTime = 20,
        [Description("получает юзер за помощь соклановцу")]
        LoyaltyPointsPerHelp = 21,
        [Description("максимум сколько может получить юзер за помощь соклановцу в день")]
        MaxLoyaltyPoints = 22,
        [Description("максимум сколько может добавить в альянс за помощь соклановцу в день")]
        MaxValorPoints = 23,
        [Description("минимальный уровень города при котором могут атакавать штурмом если игрок не в  альнсе")]
        MinCityLevelAssaultAttacked = 24,
        /// <summary>
        /// By their descriptions, WonderSiegeTime, WonderTruceTime, DignityEffectTime and
        /// WonderBonusesTime are all durations in seconds.
        /// </summary>
        [Description("время осады в чудо света (секунды)")]
        WonderSiegeTime = 25,
        [Description("время пермирия в чудо света (секунды)")]
        WonderTruceTime = 26,
        [Description("время действия титула (секунды)")]
        DignityEffectTime = 27,
        [Description("переодичность начисления бонусов от чудо света (секунды)")]
        WonderBonusesTime = 28,
        [Description("Ежедневный налог от количества серебра лидеров всех кланов за обладание чудом света")]
        WonderDailySilverTax = 29,
        [Description("Ежедневное пополнение очков доблести за обладание чудом света")]
        WonderDailyValorBonus = 30,
        [Description("время пересчета рейтига")]
        RatingRefreshTime = 31,
        [Description("базовая скорость марша героя")]
        HeroMarchSpeed= 32,
        [Description("базовая энергия героя")]
        HeroSpellPower = 33,
        [Description("мин серия атак на монтсра")]
        AttackSeriesCount = 34,
        [Description("базовая скорость восстановления энергии героя")]
        HeroSpellPowerRestoreSpeed = 35,
        [Description("максимальное время между атаками в серии атак")]
        TimeBetweenAttackSeries = 36,
        [Description("время анимации атаки")]
        AttackHeroAnimationTime = 37,
        [Description("опыт героя за урон монстру")]
        HeroXpPerDamageMonster = 38,
        [Description("время жизни логова на карте")]
        LairLocationLifeTime = 39,
        [Description("Базовый шанс крит урона")]
        СriticalDamageChance = 40,
        [Description("время анимации умирания монстра")]
        MonsterDeadAnimationTime = 41,
        /// <summary>
        /// RandomFactorMin and RandomFactorMax have the same description, the spread of hero
        /// damage. Only their names tell the lower bound from the upper one, so a lookup from
        /// description to value cannot separate them.
        /// </summary>
        [Description("разброс урона героя")]
        RandomFactorMin = 42,
        [Description("разброс урона героя")]
        RandomFactorMax = 43,
        [Description("время обновления банка")]
        BankRefreshTime = 44,
        [Description("время в секундах течении которого можно восресить юнита")]
        MaxRecover = 45,
        [Description("процент восстановления юнитов")]
        UnitRecoveryCountRatio = 46,
        [Description("% от цены для восстановления юнитов")]
        UnitRecoveryPriceRatio = 47,
        [Description("коэффициент заполненности марша")]
        AsaultStartInstantlyMinPercent = 48,
        /// <summary>
        /// HeroOverSpellPowerEnergyMultiplier and HeroOverSpellPowerCapacity both limit how far
        /// hero energy may go above its maximum: the first as a multiplier, the second as an upper
        /// limit.
        /// </summary>
        [Description("множитель предела сверх-максимума энергии героя")]
        HeroOverSpellPowerEnergyMultiplier = 49,
        [Description("верхний предел сверх-максимума энергии героя")]
        HeroOverSpellPowerCapacity = 50,
        [Description("лимит золота при массовой покупке предметов")]
        BuyItemGoldLimit = 51,
        /// <summary>
        /// AllianceRuleMaxRecords, AllianceRuleTitleMaxLength and AllianceRuleTextMaxLength (52 to
        /// 54) together cap the number of alliance rule records and the title and text length of
        /// each record.
        /// </summary>
        [Description("максимальное количество записей правил альянса")]
        AllianceRuleMaxRecords = 52,
        [Description("максимальный размер заголовка в записи правил альянса")]
        AllianceRuleTitleMaxLength = 53,
        [Description("максимальный размер текста в записи правил альянса")]
        AllianceRuleTextMaxLength = 54,
        [Description("время через сколько прийдёт нотификация об обновлении устава альянса")]
        AllianceRuleUpdatedNotifyTime = 55,
        [Description("радиус размещения локаций после квк2")]
        LocationRadiusInRevenge = 56,
        [Description("минимальное расстояние между альянсовыми городами")]
        MinAllianceCityDistance = 57,
        [Description("Скорость марша с ресурсами для альянса")]
        AllianceSupportMarchSpeed = 58,
        [Description("максимальное число записей истории альянсового города")]
        AllianceCityHistoryMaxCount = 59,
        [Description("кол-во итемов для выстрела клан пушкой")]
        CannonShotItemsQuantity = 60,
        // Names the client uses that the list lacked; added after the existing values.
        AllianceCapitalMapRadius = 61,
        /// <summary>
        /// From AllianceCapitalMapRadius (61) to the end, no entry has a Description attribute, so
        /// a description lookup finds nothing for them and only the name tells what the setting is.
        /// </summary>
        BATTLEGROUND_CASTLE_LEVEL = 62,
        ClanCreationMinGold = 63,
        COUNSELOR_SPELL_POWER_MAX = 64,
        CounselorMarchSpeed = 65,
        CounselorSpellPowerCapacity = 66,
        /// <summary>
        /// The ELDER_TELEPORT entries hold one limit for each basic resource (food, metal, silver,
        /// stone and wood), plus a cooldown in days, a kingdom city limit and a minimum castle
        /// level.
        /// </summary>
        ELDER_TELEPORT_COOLDOWN_DAYS = 67,
        ELDER_TELEPORT_FOOD_RESOURCE_LIMIT = 68,
        ELDER_TELEPORT_KINGDOM_CITY_LIMIT = 69,
        ELDER_TELEPORT_METAL_RESOURCE_LIMIT = 70,
        ELDER_TELEPORT_MIN_CASTLE_LVL = 71,
        ELDER_TELEPORT_SILVER_RESOURCE_LIMIT = 72,
        ELDER_TELEPORT_STONE_RESOURCE_LIMIT = 73,
        ELDER_TELEPORT_WOOD_RESOURCE_LIMIT = 74,
        /// <summary>
        /// FacebookConnectBonus (75) is a different value from FbConnectMoney (18). Likewise,
        /// MassiveBuyMaxPrice and BuyItemGoldLimit are separate values, because every name here has
        /// its own integer.
        /// </summary>
        FacebookConnectBonus = 75,
        KingdomCompetitionLateAttackAllowLevel = 76,
        MassiveBuyMaxPrice = 77,
        MaxDefendersCountForPhantomAttack = 78,
        MaximumDefensiveUnits = 79,
        MaximumNumberofJarlsInKingdom = 80,
        MaximumPriceUnitsExtensionSpeedupStampA = 81,
        MaxKingdomBattleCityLevel = 82,
        /// <summary>
        /// MaxMarches and MaxMarchesPerAssault are distinct from MaxMarchesInAssault (14) and
        /// BaseMarchesInAssault (13); the enum has no aliases, so no two of these compare equal.
        /// </summary>
        MaxMarches = 83,
        MaxMarchesPerAssault = 84,
        MaxPlacesPerKingdom = 85,
        MaxSpellPower = 86,
        /// <summary>
        /// Three teleport level thresholds exist side by side as separate settings:
        /// MinCastleLevelTeleport, StrongholdMinLevelForTeleport and ELDER_TELEPORT_MIN_CASTLE_LVL
        /// (71).
        /// </summary>
        MinCastleLevelTeleport = 87,
        MinCityLevelForAttacksValue = 88,
        ReinforceCapAtWonderKingdom = 89,
        StrongholdMinLevelForTeleport = 90,
        WonderMaxReinforcesCount = 91
    }
}
