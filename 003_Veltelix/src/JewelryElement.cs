/*
 * Shows one stone of one material class as a clickable tile with its count and name, for use in
 * the stone grid. Stone, class, name and count are stored by the constructor and again by
 * UpdateTile. The images are set right away. Count text, name colour and class sprite colour are
 * applied in CreateControls, once the prefab exists. A click plays a sound and raises OnClickEvent
 * with the stored stone, class and count. When a UIForwardEvents component is present, input is
 * forwarded to the parent control's object.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryElement : DynamicControl
{
    /// <summary>
    /// Click signature carrying the tile's stone, class and count.
    /// </summary>
    public delegate void OnClick(DictionaryInfo.Stone stone, MaterialClassType classType, int count);

    protected string _name;
    private DictionaryInfo.Stone _stone;
    protected MaterialClassType _classType;
    protected int _count;
    private UISprite _classSprite;
    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    public EZData.Property<string> CountProperty { get { return _privateCountProperty; } }
    public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }
    private readonly EZData.Property<int> _privateQualityProperty = new EZData.Property<int>();
    public EZData.Property<int> QualityProperty { get { return _privateQualityProperty; } }
    public int Quality { get { return QualityProperty.GetValue(); } set { QualityProperty.SetValue(value); } }
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }
    private readonly EZData.Property<Texture2D> _privateMaterialClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> MaterialClassProperty { get { return _privateMaterialClassProperty; } }
    public Texture2D MaterialClass { get { return MaterialClassProperty.GetValue(); } set { MaterialClassProperty.SetValue(value); } }
    private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }
    public bool Selected { get { return SelectedProperty.GetValue(); } set { SelectedProperty.SetValue(value); } }
    private readonly EZData.Property<bool> _privateEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> EnableProperty { get { return _privateEnableProperty; } }
    public bool Enable { get { return EnableProperty.GetValue(); } set { EnableProperty.SetValue(value); } }

    public JewelryElement(MaterialClassType classType, DictionaryInfo.Stone stone, string name, int count)
        : base("BuildingsPanel/Jewelry/Combination/JewelTile")
    {
        _stone = stone;
        _classType = classType;
        _name = name;
        _count = count;

        Enable = true;

        // An Undefined class gets no background image.
        if (classType != MaterialClassType.Undefined)
        {
            SetImageFromResource(MaterialClassProperty, "materialClassBackground/material_background" + (int)classType);
        }
        if (stone != null)
        {
            // A stone without an icon for this class leaves the image unset.
            string stoneImage = stone.GetIconByLevel(_classType);
            if(!string.IsNullOrEmpty(stoneImage))
                SetImage(ImageProperty, stoneImage);
        }
    }

    public event OnClick OnClickEvent;

    public void UpdateTile(MaterialClassType classType, DictionaryInfo.Stone stone, string name, int count)
    {
        _stone = stone;
        _classType = classType;
        _name = name;
        _count = count;

        // Count and name text are refreshed first; the name colour follows the current Enable
        // value.
        SetCount(_count);
        SetNameText();

        if (classType != MaterialClassType.Undefined)
        {
            SetImageFromResource(MaterialClassProperty, "materialClassBackground/material_background" + (int)classType);
        }
        if (stone != null)
        {
            // A stone without an icon for this class keeps the previously bound icon.
            string stoneImage = stone.GetIconByLevel(_classType);
            if (!string.IsNullOrEmpty(stoneImage))
                SetImage(ImageProperty, stoneImage);
        }

        // The colour is recomputed for the new class but is applied only once CreateControls has
        // found the sprite; before that, InitClassSprite applies it later from the stored class.
        Color classColor;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_classType), out classColor);
        if (_classSprite != null)
        {
            _classSprite.color = classColor;
        }
    }

    public void MaterialClick()
    {
        SoundManager.Instance.PlaySoundByName("tap_material");
        // Reports the stone, class and count last stored by the constructor, UpdateTile or
        // SetCount.
        OnClickEvent(_stone, _classType, _count);
    }

    public virtual void SetCount(int count)
    {
        _count = count;
        // The stored count and the displayed text are updated together; the text goes through the
        // formatter that adds number separators.
        Count = Helper.FormatNumberWithSeparator(_count);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Input on this tile is redirected to the parent's game object, so when the component is
        // present the tile must already have a parent here.
        var fe = Instance.GetComponent(typeof(UIForwardEvents)) as UIForwardEvents;
        if (fe != null)
        {
            fe.target = Parent.Instance.gameObject;
        }
        InitClassSprite();
        SetCount(_count);
        SetNameText();
    }

    protected virtual void SetNameText()
    {
        // The name gets an NGUI colour tag prefix, one tag when enabled and another when disabled;
        // the constructor sets Enable to true, so the enabled tag is the default.
        Name = (Enable ? "[7D7D7D]" : "[FF0000]") + _name;
    }

    protected virtual void InitClassSprite()
    {
        // When no MaterialClass sprite exists, the colour step is skipped.
        _classSprite = FindAndGetComponent<UISprite>("MaterialClass");
        if (_classSprite)
        {
            Color classColor;
            NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_classType), out classColor);
            _classSprite.color = classColor;
        }
    }
}
