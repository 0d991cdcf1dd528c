/*
 * Displays one armor reward as a tile with bindable name, icon, effect, class background, selected
 * and obtained values. The constructor sets the images from the armor data. CreateControls routes
 * UI events to the parent, tints the class sprite and fills the name and obtained state. ItemClick
 * plays a sound and raises OnClickEvent with this tile.
 */
using Data;
using EZData;
using UnityEngine;

public class ThroneEmperorArmorElement : DynamicControl
{
  private readonly Property<string> _privateNameProperty = new Property<string>();
  private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();
  private readonly Property<string> _privateImageEffectProperty = new Property<string>();
  private readonly Property<UnityEngine.Texture2D> _privateMaterialClassProperty = new Property<UnityEngine.Texture2D>();
  private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
  private readonly Property<bool> _privateObtainedProperty = new Property<bool>();
  private UISprite _classSprite;

  public EmperorPresentArmorData ArmorData { get; private set; }

  public Property<string> NameProperty => this._privateNameProperty;

  public string Name
  {
    get => this.NameProperty.GetValue();
    set => this.NameProperty.SetValue(value);
  }

  public Property<UnityEngine.Texture2D> ImageProperty => this._privateImageProperty;

  public UnityEngine.Texture2D Image
  {
    get => this.ImageProperty.GetValue();
    set => this.ImageProperty.SetValue(value);
  }

  public Property<string> ImageEffectProperty => this._privateImageEffectProperty;

  public string ImageEffect
  {
    get => this.ImageEffectProperty.GetValue();
    set => this.ImageEffectProperty.SetValue(value);
  }

  public Property<UnityEngine.Texture2D> MaterialClassProperty => this._privateMaterialClassProperty;

  public UnityEngine.Texture2D MaterialClass
  {
    get => this.MaterialClassProperty.GetValue();
    set => this.MaterialClassProperty.SetValue(value);
  }

  public Property<bool> SelectedProperty => this._privateSelectedProperty;

  public bool Selected
  {
    get => this.SelectedProperty.GetValue();
    set => this.SelectedProperty.SetValue(value);
  }

  public Property<bool> ObtainedProperty => this._privateObtainedProperty;

  public bool Obtained
  {
    get => this.ObtainedProperty.GetValue();
    set => this.ObtainedProperty.SetValue(value);
  }

  public event ParameterHandler<ThroneEmperorArmorElement> OnClickEvent;

  /// <summary>
  /// The armor data is stored once here and is read again by CreateControls and InitClassSprite.
  /// </summary>
  public ThroneEmperorArmorElement(EmperorPresentArmorData armor)
    : base("WorldThrone/Presents/ThroneEmperorArmorElement")
  {
    this.ArmorData = armor;
    // Class 0 gets no background. Any other class picks a resource by number, e.g. class 3 loads
    // "materialClassBackground/material_background3".
    if (this.ArmorData.MaterialClass != 0)
      this.SetImageFromResource(this.MaterialClassProperty, "materialClassBackground/material_background" + (int) this.ArmorData.MaterialClass);
    // The icon is requested only when the armor exists and has a non-empty icon URL.
    if (this.ArmorData.Armor != null && !string.IsNullOrEmpty(this.ArmorData.Armor.IconURL))
      this.SetImage(this.ImageProperty, this.ArmorData.Armor.IconURL);
    this.ImageEffect = DataHelper.GetArmorImageEffectPath(this.ArmorData.Armor);
  }

  public void ItemClick()
  {
    // Plays the tap sound, then passes this tile to the OnClickEvent subscribers.
    SoundManager.Instance.PlaySoundByName("tap_material");
    this.OnClickEvent(this);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // Input events on this tile are forwarded to the parent's game object, so Parent must be set
    // before CreateControls runs.
    UIForwardEvents component = this.Instance.GetComponent(typeof (UIForwardEvents)) as UIForwardEvents;
    if (component != null)
      component.target = this.Parent.Instance.gameObject;
    this.InitClassSprite();
    // The name is left unset when the data carries no armor.
    if (this.ArmorData.Armor != null)
      this.Name = this.ArmorData.Armor.Name;
    this.Obtained = this.ArmorData.IsTaken;
  }

  public override void Clean()
  {
    base.Clean();
    // Drops all click subscribers so that a cleaned tile keeps no references to its listeners.
    this.OnClickEvent = null;
  }

  protected virtual void InitClassSprite()
  {
    this._classSprite = this.FindAndGetComponent<UISprite>("MaterialClass");
    // The Unity bool conversion is false when the "MaterialClass" sprite is missing or destroyed,
    // and then no tint is applied.
    if (!(bool)this._classSprite)
      return;
    Color result;
    // The class colour arrives as a hex string and is converted into the sprite's colour.
    NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(this.ArmorData.MaterialClass), out result);
    this._classSprite.color = result;
  }
}
