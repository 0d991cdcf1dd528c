using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Поставщик данных о разных видах камней (видов камней)
/// </summary>
public abstract class StoneProvider : IStoneProvider
{
    /// <summary>
    /// Ключ для обращения к провайдеру через IPropertyBag класса PanelData
    /// Панели (AbstractPanel) конструируются с аргументами, что содержит PanelData.
    /// PanelData это своеобразный IPropertyBag для хранения аргументов.
    /// Панель может найти провайдер по этому ключу.
    /// </summary>
    public const string STONE_PROVIDER_KEY = "stoneProvider";

    /// <summary>
    /// Name of the command used to insert a stone; for runes it is "act.inr".
    /// </summary>
    public abstract string InsertCommand { get; }

    public abstract DictionaryInfo.BuildingType BuildingType { get; }

    public abstract DictionaryInfo.BuildingBonusType MaxQualityBonusType { get; }

    public abstract JewelryCombinationInfoBlock.InfoState BuildingLevelError { get; }
    public abstract JewelryCombinationInfoBlock.InfoState ResearchLevelError { get; }

    /// <summary>
    /// Index of the combine tab in the shop panel.
    /// </summary>
    public abstract int CombineTabIndex { get; }

    public abstract IStoneTextProvider TextProvider { get; protected set; }

    public abstract Braredex.Vikings.Server.API.Dictionary.ItemType StoneRemoveItemType { get; }

    /// <summary>
    /// Бонус к скорости дробления камней
    /// </summary>
    public abstract double CraftTimeBonus { get; }

    public abstract string StoneBackgroundImage { get; }

    public abstract string CraftProgressIcon { get; }

    // ========================================================================چ

    protected StoneProvider()
    {
    }

    /// <summary>
    /// Подписать на изменения списка камней
    /// </summary>
    /// <param name="action">Добавляемый метод</param>
    public abstract void AddChangedListener(EmptyHandler action);

    /// <summary>
    /// Отписать от изменений списка камней
    /// </summary>
    /// <param name="action">Удаляемый метод</param>
    public abstract void RemoveChangedListener(EmptyHandler action);

    /// <summary>
    /// Подписать на добавление камней
    /// </summary>
    /// <param name="action">Добавляемый метод</param>
    public abstract void AddAddedListener(Parameter3Handler<Data.StoneData,MaterialClassType, int> action);

    /// <summary>
    /// Отписать от добавления камней
    /// </summary>
    /// <param name="action">Удаляемый метод</param>
    public abstract void RemoveAddedListener(Parameter3Handler<Data.StoneData,MaterialClassType, int> action);

    /// <summary>
    /// Подписать на событие изменения крафта
    /// </summary>
    /// <param name="action">Добавляемый метод</param>
    public abstract void AddCraftChangedListener(UpdateHandler<string> action);

    /// <summary>
    /// Отписать от события изменения крафта
    /// </summary>
    /// <param name="action">Удаляемый метод</param>
    public abstract void RemoveCraftChangedListener(UpdateHandler<string> action);

    /// <summary>
    /// Подписаться на событие, когда крафт отменен
    /// </summary>
    /// <param name="action">Добавляемый метод реагирования на изменение</param>
    public abstract void AddCraftCanceledListener(EmptyHandler action);

    /// <summary>
    /// Отписаться от события, когда крафт отменен
    /// </summary>
    /// <param name="action">Удаляемый метод реагирования на изменение</param>
    public abstract void RemoveCraftCanceledListener(EmptyHandler action);

    /// <summary>
    /// Raised when research changes which material class can be combined.
    /// </summary>
    public abstract event EmptyHandler OnMaxCombineMaterialClassChanged;

    // ========================================================================چ

    public abstract ICollection GetStonesData();

    public abstract Data.StoneData GetStoneData(int id);

    public abstract ICollection GetStonesCraftQueueData();

    public abstract Data.StoneCraftData GetStoneCraftQueueData(string id);

    public abstract ICollection GetArmorStonesData(Data.ArmorData data);

    // ========================================================================چ

    public abstract void InsertStone(int cityId, Data.ArmorData armorData, int slotId, MaterialClassType classType, int type);

    public abstract void RemoveStone(int cityId, Data.ArmorData armorData, int slotId, int itemId, bool money);

    public abstract void CraftStone(int jewelId, Braredex.Vikings.Server.API.Dictionary.ObtainType obtainType, MaterialClassType classType, int count);

    public abstract void CancelStoneCraft(int cityId, string craftKey);

    public abstract void SpeedupStoneCraft(int cityId, string craftKey, int itemId, bool money, int count);

    public abstract void CompleteStoneCraft(int cityId, string craftKey);

    public abstract bool CanCombineStoneMaterialClass(MaterialClassType type);

    public abstract Braredex.Vikings.Server.API.Dictionary.ResearchType ResearchTypeByClassType(MaterialClassType materialClassType);

    public abstract int BuildingLevelByClassType(MaterialClassType materialClassType);

    public abstract bool CanInstantCraft(MaterialClassType materialClassType);

    // ========================================================================چ

    public static readonly JewelProvider JewelProvider = new JewelProvider();
    /// <summary>
    /// Shared instances of each provider. GetProviderByStone returns these, never a new object.
    /// </summary>
    public static readonly RuneProvider RuneProvider = new RuneProvider();

    /// <summary>
    /// Получить провайдера по камню
    /// </summary>
    /// <param name="stone">Камень</param>
    /// <returns>Провайдер соответственно камню</returns>
    public static StoneProvider GetProviderByStone(DictionaryInfo.Stone stone)
    {
        // Stays null for a stone that is neither a Jewel nor a Rune. If a type matched both
        // checks, the rune provider would win because its check runs second.
        StoneProvider provider = null;

        if (stone is DictionaryInfo.Jewel)
        {
            provider = JewelProvider;
        }

        if (stone is DictionaryInfo.Rune)
        {
            provider = RuneProvider;
        }

        return provider;
    }

    /// <summary>
    /// Search order: hero armour first, then each counselor in the current city. Anything not found
    /// in either is treated as depository armour. CounselorId is -1 unless the armour is on a
    /// counselor. Matching is by UniqueId.
    /// </summary>
    public static void FindArmorLocation(Data.ArmorData armorData, out Braredex.Vikings.Server.API.ArmorLocation location, out int counselorId)
    {
        List<Data.ArmorData> armors = CoreBase.Game.User.CurrentCity.Hero.Armors.List;
        for (int i = 0, count = armors.Count; i < count; ++i)
        {
            if (armors[i].UniqueId == armorData.UniqueId)
            {
                location = Braredex.Vikings.Server.API.ArmorLocation.Hero;
                counselorId = -1;

                return;
            }
        }

        foreach (var pair in CoreBase.Game.User.CurrentCity.Counselors)
        {
            var rightHandCounselor = pair.Value;
            var counselorArmors = rightHandCounselor.Armors.List;

            for (var i = 0; i < counselorArmors.Count; i++)
            {
                if (counselorArmors[i].UniqueId == armorData.UniqueId)
                {
                    location = Braredex.Vikings.Server.API.ArmorLocation.RightHand;
                    counselorId = rightHandCounselor.Id;
                    return;
                }
            }
        }

        location = Braredex.Vikings.Server.API.ArmorLocation.DepositoryArmor;
        counselorId = -1;
    }

    /// <summary>
    /// Получить колличество камней соответствующего класса
    /// </summary>
    /// <param name="stoneData">Данные камня</param>
    /// <param name="classType">Класс камня</param>
    public static int GetStonesCount(Data.StoneData stoneData, MaterialClassType classType)
    {
        // A null stone or a missing class both count as zero, so callers never need to check for
        // null.
        if (null == stoneData)
        {
            return 0;
        }

        int count = 0;
        if (!stoneData.Classes.TryGetValue(classType, out count))
        {
            return 0;
        }

        return count;
    }

    public string CombineErrorMessage(DictionaryInfo.Stone stone, MaterialClassType classType)
    {
        // Looks up the player's own stone data by the dictionary type. It may be null, which the
        // next overload handles.
        return CombineErrorMessage(GetStoneData(stone.Type), classType);
    }

    /// <summary>
    /// Сообщение об ошибке перед попыткой скомбинировать
    /// </summary>
    /// <param name="stoneData">Камень</param>
    /// <param name="classType">Класс с которого нужно комбинировать</param>
    public string CombineErrorMessage(Data.StoneData stoneData, MaterialClassType classType)
    {
        // Checks run in a fixed order, and the first failure wins: maximum class, too few stones,
        // building level, research, then another combine already running. Null means combining is
        // allowed.
        Data.BuildingData buildingData = DataHelper.GetBuildingByType(BuildingType);

        if (classType == MaterialClassType.Legendary)
        {
            return TextProvider.CombineStoneMaxLevel(null);
        }

        // Combining takes at least 4 stones of the source class. For example, 3 Usual runes
        // produce the "not enough stones" message.
        if (GetStonesCount(stoneData, classType) < 4)
        {
            return TextProvider.NotEnoughStone;
        }

        // The target class is the next enum value, so this relies on the classes being declared in
        // ascending order.
        int newClassLevel = BuildingLevelByClassType(classType + 1);
        if (newClassLevel > buildingData.Level)
        {
            return TextProvider.NeedBuildingForCombine(classType + 1, newClassLevel);
        }

        Braredex.Vikings.Server.API.Dictionary.ResearchType newClassResearchType = ResearchTypeByClassType(classType + 1);
        // An Invalid research type means no research is needed for the target class.
        if (Braredex.Vikings.Server.API.Dictionary.ResearchType.Invalid != newClassResearchType
            && DataHelper.GetUserResearchLevel(newClassResearchType) == 0)
        {
            return TextProvider.NeedResearchForCombine(classType + 1, newClassResearchType);
        }

        // Only one combine can run at a time; any queued craft blocks a new one.
        if (GetStonesCraftQueueData().Count > 0)
        {
            return TextProvider.CombineStoneReadyProcess;
        }

        return null;
    }
}
