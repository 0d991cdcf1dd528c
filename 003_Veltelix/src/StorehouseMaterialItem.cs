/*
 * A storehouse row for one material in one quality class, exposing bindable text and image fields
 * to its prefab. The constructor stores the dictionary material, the count and the class.
 * CreateControls fills the text from language tables indexed by MaterialId and by class, and sets
 * the class background texture and flag style. The icon is set lazily: SetContentVisible, driven
 * by the parent scroll's visibility callback, toggles the "Content" child and sets the icon only
 * when the row becomes visible.
 */
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class StorehouseMaterialItem : DynamicControl
{
    private readonly DictionaryInfo.Material _material;
    private readonly int _count;
    /// <summary>
    /// The quality class, which indexes the class name table and the background resource path and
    /// selects the flag style.
    /// </summary>
    protected readonly MaterialClassType _classType;
    /// <summary>
    /// Cached "Content" child, looked up on the first visibility change that finds it.
    /// </summary>
    private Transform _content;

    #region Properties

    /// <summary>
    /// Each Property and accessor pair below is a binding read by the prefab, and setting the
    /// accessor updates the bound view.
    /// </summary>
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateItemQualityNameProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemQualityNameProperty
    {
        get { return _privateItemQualityNameProperty; }
    }

    public string ItemQualityName
    {
        get { return ItemQualityNameProperty.GetValue(); }
        set { ItemQualityNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateItemCountTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemCountTitleProperty
    {
        get { return _privateItemCountTitleProperty; }
    }

    public string ItemCountTitle
    {
        get { return ItemCountTitleProperty.GetValue(); }
        set { ItemCountTitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateItemCountProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemCountProperty
    {
        get { return _privateItemCountProperty; }
    }

    public string ItemCount
    {
        get { return ItemCountProperty.GetValue(); }
        set { ItemCountProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBackgroundClassProperty = new EZData.Property<string>();

    public EZData.Property<string> BackgroundClassProperty
    {
        get { return _privateBackgroundClassProperty; }
    }

    public string BackgroundClass
    {
        get { return BackgroundClassProperty.GetValue(); }
        set { BackgroundClassProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateClassProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> ClassProperty
    {
        get { return _privateClassProperty; }
    }

    public Texture2D Class
    {
        get { return ClassProperty.GetValue(); }
        set { ClassProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateArmorClassProperty = new EZData.Property<string>();

    public EZData.Property<string> ArmorClassProperty
    {
        get { return _privateArmorClassProperty; }
    }

    public string ArmorClass
    {
        get { return ArmorClassProperty.GetValue(); }
        set { ArmorClassProperty.SetValue(value); }
    }

    #endregion



    public StorehouseMaterialItem(DictionaryInfo.Material material, Data.MaterialData materialData, int count, MaterialClassType classType) :
        base("BuildingsPanel/Blacksmith/Storage/StorageMaterialItem")
    {
        _material = material;
        _count = count;
        _classType = classType;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Name and description both come from language tables keyed by the material's MaterialId.
        Title = Language.Materials.Name[_material.MaterialId];
        // The count is formatted with "," as the thousands separator.
        ItemCount = Helper.FormatNumberWithSeparator(_count, ",");
        ItemCountTitle = Language.Forge_Dialog.PlayerHas;
        Description = Language.Materials.Description[_material.MaterialId];
        Title = Language.Materials.Name[_material.MaterialId];
        Description = Language.Materials.Description[_material.MaterialId];
        // The class enum's integer value indexes the class name table and builds the texture path.
        // For example, value 3 loads "materialClassBackground/material_background3".
        ArmorClass = Language.Forge_Dialog.Material_Types[(int)_classType];
        SetImageFromResource(ClassProperty, "materialClassBackground/material_background" + (int)_classType);
        SetBackgroundClass();
    }

    /// <summary>
    /// Maps each known class to a flag style name. A class not listed leaves BackgroundClass
    /// unchanged.
    /// </summary>
    protected virtual void SetBackgroundClass()
    {
        switch (_classType)
        {
            case MaterialClassType.Simple:
                BackgroundClass = "flag_gray";
                break;
            case MaterialClassType.Usual:
                BackgroundClass = "flag_white";
                break;
            case MaterialClassType.Unusual:
                BackgroundClass = "flag_green";
                break;
            case MaterialClassType.Magic:
                BackgroundClass = "flag_blue";
                break;
            case MaterialClassType.Epic:
                BackgroundClass = "flag_violet";
                break;
            case MaterialClassType.Legendary:
                BackgroundClass = "flag_orange";
                break;
        }
    }

    public void SetContentVisible(bool visible)
    {
        // Nothing happens before the instance exists. The "Content" lookup is retried on each call
        // until it succeeds.
        if (!Instance) return;
        if (_content == null)
        {
            _content = Find("Content");
        }
        if (_content == null) return;
        _content.gameObject.SetActive(visible);
        if (!visible) return;
        // The icon is assigned only on becoming visible, so hidden rows never get it set. It is
        // assigned again each time the row reappears.
        SetImage(ImageProperty, _material.Icon);
    }
}
