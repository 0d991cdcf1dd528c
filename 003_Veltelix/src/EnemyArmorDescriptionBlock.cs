/*
 * Fills the bound fields of an armor summary view from the armor in Data. The fields are the
 * required hero level, the stone slot count, class-based quality texts and flag sprite names, the
 * icon, the class background texture and an image effect path. CreateControls first caches the
 * human provider from Data and then calls UpdateControls. UpdateControls looks up the dictionary
 * armor by Data.ArmorData.Id and the stone amounts by the armor's class type, and writes each
 * EZData property in turn. The quality setters are virtual, so a subclass can supply different
 * texts while the rest of the fill stays the same.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using DictionaryInfo;

/// <summary>Класс элемента для отображения информации об оружии с управлением</summary>
public class EnemyArmorDescriptionBlock : DynamicControl
{
	/// <summary>Коструктор</summary>
	public EnemyArmorDescriptionBlock()
		: base("BuildingsPanel/Blacksmith/ArmorDescription")
	{
	}

	/// <summary>
	/// Each bound value follows the same pattern. A readonly EZData.Property is handed out by an
	/// accessor and wrapped by a plain property, so the object returned by HeroLevelProperty stays
	/// the same for the life of the control.
	/// </summary>
	private readonly EZData.Property<string> _privateHeroLevelProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateHeroLevel</summary>
	public EZData.Property<string> HeroLevelProperty
	{
		get { return _privateHeroLevelProperty; }
	}

	/// <summary>HeroLevel</summary>
	public string HeroLevel
	{
		get { return HeroLevelProperty.GetValue(); }
		// Writing goes through SetValue on that shared property object, so anything holding
		// HeroLevelProperty sees the new level text.
		set { HeroLevelProperty.SetValue(value); }
	}
	/// <summary>
	/// Holds text, not a number: UpdateControls writes StoneSlotCount.ToString() here.
	/// </summary>
	private readonly EZData.Property<string> _privateStoneCountProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateStoneCount</summary>
	public EZData.Property<string> StoneCountProperty
	{
		get { return _privateStoneCountProperty; }
	}

	/// <summary>StoneCount</summary>
	public string StoneCount
	{
		get { return StoneCountProperty.GetValue(); }
		set { StoneCountProperty.SetValue(value); }
	}
	/// <summary>
	/// Filled by SetImage from the dictionary armor's IconURL, not assigned directly.
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateItemImageProperty = new EZData.Property<UnityEngine.Texture2D>();
	/// <summary>Доступ к PrivateItemImage</summary>
	public EZData.Property<UnityEngine.Texture2D> ItemImageProperty
	{
		get { return _privateItemImageProperty; }
	}

	/// <summary>ItemImage</summary>
	public UnityEngine.Texture2D ItemImage
	{
		get { return ItemImageProperty.GetValue(); }
		set { ItemImageProperty.SetValue(value); }
	}
	/// <summary>
	/// Receives the path DataHelper.GetArmorImageEffectPath computes from the armor data.
	/// </summary>
	private readonly EZData.Property<string> _privateItemImageEffectProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateItemImageEffect</summary>
	public EZData.Property<string> ItemImageEffectProperty
	{
		get { return _privateItemImageEffectProperty; }
	}

	/// <summary>ItemImageEffect</summary>
	public string ItemImageEffect
	{
		get { return ItemImageEffectProperty.GetValue(); }
		set { ItemImageEffectProperty.SetValue(value); }
	}
	/// <summary>
	/// Loaded from resources using a path that ends in the class type's integer value.
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateItemClassProperty = new EZData.Property<UnityEngine.Texture2D>();
	/// <summary>Доступ к PrivateItemClass</summary>
	public EZData.Property<UnityEngine.Texture2D> ItemClassProperty
	{
		get { return _privateItemClassProperty; }
	}

	/// <summary>ItemClass</summary>
	public UnityEngine.Texture2D ItemClass
	{
		get { return ItemClassProperty.GetValue(); }
		set { ItemClassProperty.SetValue(value); }
	}
	/// <summary>
	/// ItemBackgroundClass and JewelBackgroundClass both receive the same flag sprite name from
	/// QualitySpriteName.
	/// </summary>
	private readonly EZData.Property<string> _privateItemBackgroundClassProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateItemBackgroundClass</summary>
	public EZData.Property<string> ItemBackgroundClassProperty
	{
		get { return _privateItemBackgroundClassProperty; }
	}

	/// <summary>ItemBackgroundClass</summary>
	public string ItemBackgroundClass
	{
		get { return ItemBackgroundClassProperty.GetValue(); }
		set { ItemBackgroundClassProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateJewelBackgroundClassProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateJewelBackgroundClass</summary>
	public EZData.Property<string> JewelBackgroundClassProperty
	{
		get { return _privateJewelBackgroundClassProperty; }
	}

	/// <summary>JewelBackgroundClass</summary>
	public string JewelBackgroundClass
	{
		get { return JewelBackgroundClassProperty.GetValue(); }
		set { JewelBackgroundClassProperty.SetValue(value); }
	}
	/// <summary>
	/// Localized class text chosen by SetItemQuality; the jewel variant below comes from the
	/// jewellery texts.
	/// </summary>
	private readonly EZData.Property<string> _privateItemQualityProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateItemQuality</summary>
	public EZData.Property<string> ItemQualityProperty
	{
		get { return _privateItemQualityProperty; }
	}

	/// <summary>ItemQuality</summary>
	public string ItemQuality
	{
		get { return ItemQualityProperty.GetValue(); }
		set { ItemQualityProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateJewelQualityProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateJewelQuality</summary>
	public EZData.Property<string> JewelQualityProperty
	{
		get { return _privateJewelQualityProperty; }
	}

	/// <summary>JewelQuality</summary>
	public string JewelQuality
	{
		get { return JewelQualityProperty.GetValue(); }
		set { JewelQualityProperty.SetValue(value); }
	}
	/// <summary>
	/// UpdateControls sets this to true unconditionally, so the shown code never marks the level as
	/// unsuitable.
	/// </summary>
	private readonly EZData.Property<bool> _privateSuitableHeroLevelProperty = new EZData.Property<bool>();
	/// <summary>Доступ к PrivateSuitableHeroLevel</summary>
	public EZData.Property<bool> SuitableHeroLevelProperty
	{
		get { return _privateSuitableHeroLevelProperty; }
	}

	/// <summary>SuitableHeroLevel</summary>
	public bool SuitableHeroLevel
	{
		get { return SuitableHeroLevelProperty.GetValue(); }
		set { SuitableHeroLevelProperty.SetValue(value); }
	}

    /// <summary>
    /// Taken from Data in CreateControls; the protected setter lets subclasses assign another
    /// provider.
    /// </summary>
    public HumanDataProvider HumanProvider { get; protected set; }
    /// <summary>Создание элементов</summary>
	protected override void CreateControls()
	{
		base.CreateControls();
        // Assigned before UpdateControls runs, so an override of UpdateControls or the quality
        // setters can already read it.
        HumanProvider = Data.HumanProvider;
		UpdateControls();
	}

    /// <summary>Обновить данные</summary>
    protected override void UpdateControls()
    {
        // Data.ArmorData must be set before controls are created, because its Id is the dictionary
        // key.
        var armor = CoreBase.Game.Dictionary.Armors[Data.ArmorData.Id];
        HeroLevel = armor.MinHeroLevel.ToString();
        // The slot count depends only on the class type. For example, a class whose StoneAmounts
        // entry has StoneSlotCount 3 shows "3".
        StoneCount = CoreBase.Game.Dictionary.StoneAmounts[Data.ArmorData.ClassType].StoneSlotCount.ToString();
        SetItemQuality();
        SetJewelQuality();
        // For example, a Magic armor gets "flag_blue" for both backgrounds, and a class outside
        // the switch gets an empty string.
        ItemBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);
        JewelBackgroundClass = QualitySpriteName(Data.ArmorData.ClassType);
        SuitableHeroLevel = true;
        SetImage(ItemImageProperty, armor.IconURL);
        // The path is built from the enum's integer value, so a class with value 2 loads
        // "materialClassBackground/material_background2".
        SetImageFromResource(ItemClassProperty, "materialClassBackground/material_background" + (int)Data.ArmorData.ClassType);
        ItemImageEffect = DataHelper.GetArmorImageEffectPath(Data.ArmorData);
    }

    /// <summary>Установить качество предмета</summary>
    protected virtual void SetItemQuality()
    {
        // Indexes the localized array by the class type's integer value, so the array order must
        // follow the enum values.
        ItemQuality = Language.Forge_Dialog.Material_Types[(int)Data.ArmorData.ClassType];
    }

    /// <summary>Установить качество джевела</summary>
    protected virtual void SetJewelQuality()
    {
        // Uses the same class index as SetItemQuality, but reads the jewellery dialog's stone
        // class texts.
        JewelQuality = Language.Jewellery_Dialog.StoneClassType[(int)Data.ArmorData.ClassType];
    }

    /// <summary>
    /// Returns a bracketed hex colour tag for each class type; any value outside the switch gets
    /// the same tag as Usual.
    /// </summary>
    protected virtual string QualityColorCode(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Simple:
                return "[7d7d7d]";
            case MaterialClassType.Usual:
                return "[ffffff]";
            case MaterialClassType.Unusual:
                return "[46870d]";
            case MaterialClassType.Magic:
                return "[1860aa]";
            case MaterialClassType.Epic:
                return "[84268f]";
            case MaterialClassType.Legendary:
                return "[efba00]";
            default:
                return "[ffffff]";
        }
    }

    /// <summary>
    /// Maps a class type to a flag sprite name; a value outside the switch returns an empty string.
    /// </summary>
    private string QualitySpriteName(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Simple:
                return "flag_gray";
            case MaterialClassType.Usual:
                return "flag_white";
            case MaterialClassType.Unusual:
                return "flag_green";
            case MaterialClassType.Magic:
                return "flag_blue";
            case MaterialClassType.Epic:
                return "flag_violet";
            case MaterialClassType.Legendary:
                return "flag_orange";
            default:
                return string.Empty;
        }
    }

    /// <summary>Типа предмета</summary>
    string ProtectionTypeName(ProtectionType pType)
    {
        // Maps a protection type to its localized label (Head uses the Helmet text, Body the Armor
        // text); any other value returns an empty string.
        switch (pType)
        {
            case ProtectionType.Body:
                return Language.ArmorsMoreDetailed_Dialog.Armor;
            case ProtectionType.Boots:
                return Language.ArmorsMoreDetailed_Dialog.Boots;
            case ProtectionType.Head:
                return Language.ArmorsMoreDetailed_Dialog.Helmet;
            case ProtectionType.Weapon:
                return Language.ArmorsMoreDetailed_Dialog.Weapon;
            case ProtectionType.Amulet:
                return Language.ArmorsMoreDetailed_Dialog.Amulet;
            default:
                return string.Empty;
        }
    }
}
