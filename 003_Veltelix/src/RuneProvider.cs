using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Rune implementation of the stone provider: routes every call to the rune events, rune
/// collections and rune server commands, and supplies the rune texts, images and bonuses.
/// </summary>
public class RuneProvider : StoneProvider
{
    public RuneProvider() {
        // The text provider is fixed here and nowhere else in this class reassigns it, so every
        // rune message comes from RuneTextProvider.
        TextProvider = new RuneTextProvider();
    }

    public override string InsertCommand
    {
        get { return "act.inr"; }
    }

    public override DictionaryInfo.BuildingType BuildingType
    {
        get { return DictionaryInfo.BuildingType.RuneShop; }
    }

    public override JewelryCombinationInfoBlock.InfoState ResearchLevelError
    {
        get { return JewelryCombinationInfoBlock.InfoState.ResearchLevelError; }
    }

    public override JewelryCombinationInfoBlock.InfoState BuildingLevelError
    {
        get { return JewelryCombinationInfoBlock.InfoState.BuildingLevelError; }
    }

    public override DictionaryInfo.BuildingBonusType MaxQualityBonusType
    {
        // Runes have no building bonus for maximum quality, so callers receive Unknown.
        get { return DictionaryInfo.BuildingBonusType.Unknown; }
    }

    /// <summary>
    /// A class can be combined only when the rune shop is at least the level this class needs and
    /// the research for the class has been started. BuildingLevelByClassType always returns 1, so
    /// in practice the research level decides.
    /// </summary>
    public override bool CanCombineStoneMaterialClass(MaterialClassType type)
    {
        var researchType = ResearchTypeByClassType(type);
        var buildingData = DataHelper.GetBuildingByType(BuildingType);

        // Any research level other than 0 passes, so level 1 is already enough.
        return BuildingLevelByClassType(type) <= buildingData.Level && DataHelper.GetUserResearchLevel(researchType) != 0;
    }

    /// <summary>
    /// Usual through Epic each map to their own combination research. Every other class, Legendary
    /// included, falls through to OrnamentRuneCombination5, and Invalid is never returned.
    /// </summary>
    public override Braredex.Vikings.Server.API.Dictionary.ResearchType ResearchTypeByClassType(MaterialClassType materialClassType)
    {
        switch (materialClassType)
        {
            case MaterialClassType.Usual:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination1;
            case MaterialClassType.Unusual:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination2;
            case MaterialClassType.Magic:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination3;
            case MaterialClassType.Epic:
                return Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination4;
            default:
                break;
        }

        return Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination5;
    }

    /// <summary>
    /// Every class needs only building level 1, so the building check in CombineErrorMessage passes
    /// whenever the shop exists at level 1 or above.
    /// </summary>
    public override int BuildingLevelByClassType(MaterialClassType materialClassType)
    {
        return 1;
    }

    public override int CombineTabIndex
    {
        get { return 2; }
    }

    public override IStoneTextProvider TextProvider { get; protected set; }

    public override Braredex.Vikings.Server.API.Dictionary.ItemType StoneRemoveItemType
    {
        get { return Braredex.Vikings.Server.API.Dictionary.ItemType.FusionRunePlusAchievement; }
    }

    public override double CraftTimeBonus
    {
        // The building bonus and the research value are simply added. For example, 0.1 plus 0.05
        // gives 0.15.
        get { return DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.RuneShop, DictionaryInfo.BuildingBonusType.RuneGemFusingSpeed) + DataHelper.GetUserResearchValue(Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombinationTime); }
    }

    public override string StoneBackgroundImage
    {
        get { return "back_rune"; }
    }

    public override string CraftProgressIcon
    {
        get { return "icon_112_runes"; }
    }

    // ========================================================================چ

    /// <summary>
    /// Подписать на изменения списка рун
    /// </summary>
    /// <param name="action">Добавляемый метод</param>
    public override void AddChangedListener(EmptyHandler action)
    {
        CoreBase.Game.CraftManager.RuneChanged += action;
    }

    /// <summary>
    /// Отписать от изменений списка рун
    /// </summary>
    /// <param name="action">Удаляемый метод</param>
    public override void RemoveChangedListener(EmptyHandler action)
    {
        CoreBase.Game.CraftManager.RuneChanged -= action;
    }

    /// <summary>
    /// Подписать на добавление камней
    /// </summary>
    /// <param name="action">Добавляемый метод</param>
    public override void AddAddedListener(Parameter3Handler<Data.StoneData,MaterialClassType, int> action)
    {
        CoreBase.Game.CraftManager.RuneAdded += action;
    }

    /// <summary>
    /// Отписать от добавления камней
    /// </summary>
    /// <param name="action">Удаляемый метод</param>
    public override void RemoveAddedListener(Parameter3Handler<Data.StoneData,MaterialClassType, int> action)
    {
        CoreBase.Game.CraftManager.RuneAdded -= action;
    }

    /// <summary>
    /// Подписать на событие изменения крафта
    /// </summary>
    /// <param name="action">Добавляемый метод</param>
    public override void AddCraftChangedListener(UpdateHandler<string> action)
    {
        CoreBase.Game.CraftManager.RuneCraftChanged += action;
    }

    /// <summary>
    /// Отписать от события изменения крафта
    /// </summary>
    /// <param name="action">Удаляемый метод</param>
    public override void RemoveCraftChangedListener(UpdateHandler<string> action)
    {
        CoreBase.Game.CraftManager.RuneCraftChanged -= action;
    }

    /// <summary>
    /// Подписаться на событие, когда крафт отменен
    /// </summary>
    /// <param name="action">Добавляемый метод реагирования на изменение</param>
    public override void AddCraftCanceledListener(EmptyHandler action)
    {
        CoreBase.Game.CraftManager.RuneCraftCanceled += action;
    }

    /// <summary>
    /// Отписаться от события, когда крафт отменен
    /// </summary>
    /// <param name="action">Удаляемый метод реагирования на изменение</param>
    public override void RemoveCraftCanceledListener(EmptyHandler action)
    {
        CoreBase.Game.CraftManager.RuneCraftCanceled -= action;
    }

    /// <summary>
    /// This backing field is null while nothing is subscribed. The accessors below use that null to
    /// attach and detach the research handler.
    /// </summary>
    private event EmptyHandler _maxCombineMaterialClassChanged;

    /// <summary>
    /// Only Update notifications that include one of the five rune combination researches fire the
    /// event, because those are the researches that decide which class can be combined.
    /// </summary>
    private void ResearchChangedHandler(UpdateTypes updateType, List<Braredex.Vikings.Server.API.Dictionary.ResearchType> researchTypes)
    {
        if (updateType != UpdateTypes.Update)
        {
            return;
        }

        if (researchTypes.Contains(Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination1)
            || researchTypes.Contains(Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination2)
            || researchTypes.Contains(Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination3)
            || researchTypes.Contains(Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination4)
            || researchTypes.Contains(Braredex.Vikings.Server.API.Dictionary.ResearchType.OrnamentRuneCombination5))
        {
            // This call is reached only while at least one listener is subscribed, because the
            // research handler is detached once the last listener leaves.
            _maxCombineMaterialClassChanged();
        }
    }

    public override event EmptyHandler OnMaxCombineMaterialClassChanged
    {
        // The research handler is attached once, on the first subscriber, so ResearchManager never
        // holds more than one reference to it.
        add
        {
            if (_maxCombineMaterialClassChanged == null)
            {
                CoreBase.Game.ResearchManager.Changed += ResearchChangedHandler;
            }

            _maxCombineMaterialClassChanged += value;
        }
        remove
        {
            _maxCombineMaterialClassChanged -= value;

            // The research handler is detached after the last subscriber leaves, so this provider
            // stops receiving research changes once no one is listening.
            if (_maxCombineMaterialClassChanged == null)
            {
                CoreBase.Game.ResearchManager.Changed -= ResearchChangedHandler;
            }
        }
    }

    // ========================================================================چ

    /// <summary>
    /// Получить камни пользователя
    /// </summary>
    /// <param name="data">данные доспеха</param>
    /// <returns></returns>
    public override ICollection GetArmorStonesData(Data.ArmorData data)
    {
        return data.Runes;
    }

    /// <summary>
    /// Получить список камней
    /// </summary>
    /// <returns>список камней</returns>
    public override ICollection GetStonesData()
    {
        return CoreBase.Game.User.Runes.Values;
    }

    /// <summary>
    /// Получить камень по идентификатору
    /// </summary>
    /// <param name="id">Идентификатор</param>
    /// <returns>Камень с указанным идентификатором</returns>
    public override Data.StoneData GetStoneData(int id)
    {
        // Returns null when the player has no rune of this type. GetStonesCount treats that null
        // as zero.
        return CoreBase.Game.User.Runes.ContainsKey(id) ? CoreBase.Game.User.Runes[id] : null;
    }

    /// <summary>
    /// Получить список крафтов камней
    /// </summary>
    /// <returns>Список крафтов рун</returns>
    public override ICollection GetStonesCraftQueueData()
    {
        return CoreBase.Game.User.RuneCraftQueue.Values;
    }

    /// <summary>
    /// Получить крафт камня по идентификатору
    /// </summary>
    /// <param name="id">Идентификатор</param>
    /// <returns>Крафт камня с указанным идентификатором</returns>
    public override Data.StoneCraftData GetStoneCraftQueueData(string id)
    {
        return CoreBase.Game.User.RuneCraftQueue.ContainsKey(id) ? CoreBase.Game.User.RuneCraftQueue[id] : null;
    }

    // ========================================================================چ

    /// <summary>
    /// Вставить камень в доспех
    /// </summary>
    /// <param name="cityId">Идентификатор города</param>
    /// <param name="armorData">Информация о доспехе</param>
    /// <param name="slotId">Слот камня (в доспехе)</param>
    /// <param name="classType">Класс камня</param>
    /// <param name="type">Тип камня</param>
    public override void InsertStone(int cityId, Data.ArmorData armorData, int slotId, MaterialClassType classType, int type)
    {
        // The sound plays before the request is sent, so it plays even if the server later rejects
        // the insert.
        SoundManager.Instance.PlaySoundByName("rune_inkrust");

        Braredex.Vikings.Server.API.ArmorLocation location;
        int counselorId;
        // The server needs to know whether the armour is worn by the hero, by a right-hand
        // counselor, or is stored in the depository.
        FindArmorLocation(armorData, out location, out counselorId);

        CoreBase.Server.Craft.InsertRune(cityId, location, armorData.Key, armorData.SlotId, slotId, classType, type, counselorId);
    }

    /// <summary>
    /// Убрать камень из доспеха
    /// </summary>
    /// <param name="cityId">Идентификатор города</param>
    /// <param name="armorData">Информация о доспехе</param>
    /// <param name="slotId">Слот камня (в доспехе)</param>
    /// <param name="itemId">Тип обменного предмета</param>
    /// <param name="money">Обменивать камень на деньги</param>
    public override void RemoveStone(int cityId, Data.ArmorData armorData, int slotId, int itemId, bool money)
    {
        // An exchange item id of 0 means the rune is destroyed; any other value means it is
        // extracted.
        SoundManager.Instance.PlaySoundByName(itemId != 0 ? "rune_extract" : "rune_destroy");

        Braredex.Vikings.Server.API.ArmorLocation location;
        int counselorId;
        FindArmorLocation(armorData, out location, out counselorId);

        CoreBase.Server.Craft.RemoveRune(cityId, location, armorData.Key, armorData.SlotId, slotId, itemId, money, counselorId);
    }

    /// <summary>
    /// Создать камень (скрафтить)
    /// </summary>
    /// <param name="jewelId">Идентификатор камня</param>
    /// <param name="obtainType">Способ получения желаемого камня</param>
    /// <param name="classType">Класс камня</param>
    /// <param name="count">Количество</param>
    public override void CraftStone(int jewelId, Braredex.Vikings.Server.API.Dictionary.ObtainType obtainType, MaterialClassType classType, int count)
    {
        CoreBase.Server.Craft.CraftRune(CoreBase.Game.User.CurrentCityId, jewelId, obtainType, classType, count);
        // Only combining plays sounds: "rune_comb" first, then "rune_comb_end" from its callback.
        // Other obtain types stay silent.
        if(obtainType == Braredex.Vikings.Server.API.Dictionary.ObtainType.Combine)
        {
            SoundManager.Instance.PlaySoundByName("rune_comb", "rune_comb",
                () => {
                    SoundManager.Instance.PlaySoundByName("rune_comb_end");
                });
        }
    }

    /// <summary>
    /// Отменить крафт камня
    /// </summary>
    /// <param name="cityId">Идентификатор города</param>
    /// <param name="craftKey">Ключ крафта камня</param>
    public override void CancelStoneCraft(int cityId, string craftKey)
    {
        // Unlike speedup and complete, cancel goes through CraftManager rather than straight to
        // the server.
        CoreBase.Game.CraftManager.CancelRuneCraft(cityId, craftKey);
    }

    /// <summary>
    /// Ускорить крафт камня
    /// </summary>
    /// <param name="cityId">Идентификатор города</param>
    /// <param name="craftKey">Ключ крафта камня</param>
    /// <param name="itemId">Идентификатор обменного предмета</param>
    /// <param name="money">Ускорить на деньги</param>
    /// <param name="count">Количество обменных предметов</param>
    public override void SpeedupStoneCraft(int cityId, string craftKey, int itemId, bool money, int count)
    {
        CoreBase.Server.Craft.SpeedupRuneCraft(cityId, craftKey, itemId, money, count);
    }

    /// <summary>
    /// Завершить крафт камня
    /// </summary>
    /// <param name="cityId">Идентификатор города</param>
    /// <param name="craftKey">Ключ крафта камня</param>
    public override void CompleteStoneCraft(int cityId, string craftKey)
    {
        CoreBase.Server.Craft.CompleteRuneCraft(cityId, craftKey);
    }

    // ========================================================================چ
    public override bool CanInstantCraft(MaterialClassType materialClassType)
    {
        // Each class has its own boost: triple for Usual, five for Unusual, ten for Magic, fifteen
        // for Epic and twenty for Legendary. Instant craft is allowed while that boost is above
        // zero. Any other class returns false.
        if (materialClassType == MaterialClassType.Usual)
        {
            return DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.OrnamentTripleRuneUse) > 0;
        }

        if (materialClassType == MaterialClassType.Unusual)
        {
            return DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.OrnamentFiveRuneUse) > 0;
        }

        if (materialClassType == MaterialClassType.Magic)
        {
            return DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.OrnamentTenRuneUse) > 0;
        }

        if (materialClassType == MaterialClassType.Epic)
        {
            return DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.OrnamentFifteenRuneUse) > 0;
        }

        if (materialClassType == MaterialClassType.Legendary)
        {
            return DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.OrnamentTwentyRuneUse) > 0;
        }

        return false;
    }
}
