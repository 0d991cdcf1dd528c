/*
 * Shows an armor's icon, image effect and name, and tints a material-class sprite. The constructor
 * only stores the armor and class; CreateControls reads them to fill the bound properties and then
 * calls InitClassSprite, so the armor must be non-null by the time controls are created.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class ThroneEmperorArmorInformationIcon : DynamicControl
{
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateImageEffectProperty = new Property<string>();
    private readonly Property<string> _privateArmorNameProperty = new Property<string>();
    private UISprite _classSprite;
    protected readonly MaterialClassType ClassType;
    protected readonly DictionaryInfo.Armor Armor;

    public ThroneEmperorArmorInformationIcon(DictionaryInfo.Armor armor, MaterialClassType classType)
       : base("WorldThrone/Presents/ArmorInfo/ThroneEmperorArmorInformationIcon")
    {
        ClassType = classType;
        Armor = armor;
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<string> ImageEffectProperty
    {
        get { return _privateImageEffectProperty; }
    }

    public string ImageEffect
    {
        get { return ImageEffectProperty.GetValue(); }
        set { ImageEffectProperty.SetValue(value); }
    }

    public Property<string> ArmorNameProperty
    {
        get { return _privateArmorNameProperty; }
    }

    public string ArmorName
    {
        get { return ArmorNameProperty.GetValue(); }
        set { ArmorNameProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        // The icon is loaded from the armor's URL through SetImage into the bound image property,
        // while the effect path and name are assigned directly.
        SetImage(ImageProperty, Armor.IconURL);
        ImageEffect = DataHelper.GetArmorImageEffectPath(Armor);
        ArmorName = Armor.Name;
        
        InitClassSprite();
    }
    
    protected virtual void InitClassSprite()
    {
        _classSprite = FindAndGetComponent<UISprite>("BackUp/IconBack/MaterialClass");
        // A layout without the MaterialClass sprite is skipped silently, leaving the class
        // untinted.
        if (!_classSprite)
        {
            return;
        }

        Color color;
        // The class is mapped to a hex color string and converted, and the resulting color is
        // applied to the sprite.
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(ClassType), out color);
        _classSprite.color = color;
    }
}
