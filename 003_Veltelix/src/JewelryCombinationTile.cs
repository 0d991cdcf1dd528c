/*
 * Draws one slot of the combination grid, either showing a stone with its class or marking the
 * slot as unavailable. The constructor fixes the slot's position and keeps it out of automatic
 * layout. CreateControls finds the border sprites and the class sprite that SetEnabled needs;
 * until then, SetEnabled only resets the images and the class name. When enabled with a stone,
 * SetEnabled tints the border white and shows the stone's icon, class background and class colour.
 * When enabled without a stone, the border is white and the class sprite is hidden. When disabled,
 * the border turns red and the class sprite is hidden.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryCombinationTile : DynamicControl
{
    private UISprite[] _tileContainer;
    private UISprite _classSprite;

    private readonly EZData.Property<Vector3> _privatePositionProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> PositionProperty { get { return _privatePositionProperty; } }
    public Vector3 Position { get { return PositionProperty.GetValue(); } set { PositionProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateClassSpriteProperty = new EZData.Property<string>();
    public EZData.Property<string> ClassSpriteProperty { get { return _privateClassSpriteProperty; } }
    public string ClassSprite { get { return ClassSpriteProperty.GetValue(); } set { ClassSpriteProperty.SetValue(value); } }
    private readonly EZData.Property<Texture2D> _privateClassTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ClassTextureProperty { get { return _privateClassTextureProperty; } }
	public Texture2D ClassTexture { get { return ClassTextureProperty.GetValue(); } set { ClassTextureProperty.SetValue(value); } }

	private readonly EZData.Property<Texture2D> _privateTextureProperty = new EZData.Property<Texture2D>();
	public EZData.Property<Texture2D> TextureProperty { get { return _privateTextureProperty; } }
    public Texture2D Texture { get { return TextureProperty.GetValue(); } set { TextureProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();
    public EZData.Property<bool> EnabledProperty { get { return _privateEnabledProperty; } }
    public bool Enabled { get { return EnabledProperty.GetValue(); } set { EnabledProperty.SetValue(value); } }

    public JewelryCombinationTile(Vector3 position)
        : base("BuildingsPanel/Jewelry/Combination/CombineElement")
    {
        Position = position;
        ExcludeFromLayout = true;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Collects the UISprite components under TileContainer; they are recoloured together to
        // show whether the slot is available.
        _tileContainer = FindAndGetComponentsInChildren<UISprite>("TileContainer", false);
        _classSprite = FindAndGetComponent<UISprite>("MaterialClass");
    }

    public virtual void SetEnabled(bool enabled, DictionaryInfo.Stone stone, MaterialClassType classType)
    {
        // Images are cleared first so that a slot reused for another stone, or left empty, never
        // keeps the old icon or background.
        CleanTextures();
        SetImage(ClassTextureProperty, null);
	    // The class background is cleared through both image paths, because it is set from a
	    // resource further down.
	    SetImageFromResource(ClassTextureProperty, null);
        // The class name is set even when the sprites are missing and the method returns early.
        SetStoneClass(classType);
        if (_tileContainer == null || _classSprite == null)
            return;

        Enabled = enabled;
        if (enabled)
        {
            foreach (UISprite uiSprite in _tileContainer)
                uiSprite.color = new Color(1f, 1f, 1f);
            if (stone != null)
            {
                _classSprite.gameObject.SetActive(true);
                Color classColor;
                NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(classType), out classColor);
                _classSprite.color = classColor;
                SetImage(TextureProperty, stone.GetIconByLevel(classType));
                // The resource name ends in the class enum's integer value; for example, a class
                // with value 3 loads material_background3.
                SetImageFromResource(ClassTextureProperty, "materialClassBackground/material_background" + (int)classType, true);
            }
            else
                _classSprite.gameObject.SetActive(false);
        }
        else
        {
            foreach (UISprite uiSprite in _tileContainer)
                uiSprite.color = new Color(1f, 0f, 0f);
            _classSprite.gameObject.SetActive(false);
        }
    }

    private void SetStoneClass(MaterialClassType classType)
    {
        // Undefined, or any class not listed, leaves ClassSprite at its previous value.
        switch (classType)
        {
            case MaterialClassType.Simple:
                ClassSprite = "Simple";
                break;
            case MaterialClassType.Usual:
                ClassSprite = "Usual";
                break;
            case MaterialClassType.Unusual:
                ClassSprite = "Unusual";
                break;
            case MaterialClassType.Magic:
                ClassSprite = "Magic";
                break;
            case MaterialClassType.Epic:
                ClassSprite = "Legendary";
                break;
            case MaterialClassType.Legendary:
                ClassSprite = "Epic";
                break;
        }
    }
}
