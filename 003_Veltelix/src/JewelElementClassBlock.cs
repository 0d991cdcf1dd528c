/*
 * Shows one stone class as a tappable cell. The stone data, class and owned count are fixed at
 * construction, and CreateControls fills the bound properties from them: count text, icon, frame
 * colour, dimming and class background. While the count is 0, clicks and presses are ignored.
 * Otherwise a click plays a sound and raises Clicked with the three stored values, and a press
 * toggles EffectEnabled through the overridable ToggleEffect.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class JewelElementClassBlock : DynamicControl
{
  protected readonly Data.StoneData _stoneData;
  protected readonly MaterialClassType _classType;
  protected readonly int _count;

  /// <summary>
  /// Raised by Click with the stored stone, class and count; JewelElementClassesContainer
  /// subscribes to it and relays it upward.
  /// </summary>
  public Parameter3Handler<Data.StoneData, MaterialClassType, int> Clicked;

  #region Properties

  private readonly Property<string> _privateInStockCountProperty = new Property<string>();

  public Property<string> InStockCountProperty
  {
    get { return _privateInStockCountProperty; }
  }

  public string InStockCount
  {
    get
    {
      return InStockCountProperty.GetValue();
    }
    set { InStockCountProperty.SetValue(value); }
  }

  private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

  public Property<Texture2D> IconProperty
  {
    get { return _privateIconProperty; }
  }

  public Texture2D Icon
  {
    get
    {
      return IconProperty.GetValue();
    }
    set { IconProperty.SetValue(value); }
  }

  private readonly Property<string> _privateFrameColorProperty = new Property<string>();

  public Property<string> FrameColorProperty
  {
    get { return _privateFrameColorProperty; }
  }

  public string FrameColor
  {
    get
    {
      return FrameColorProperty.GetValue();
    }
    set { FrameColorProperty.SetValue(value); }
  }

  private readonly Property<float> _privateAlphaValueProperty = new Property<float>();

  public Property<float> AlphaValueProperty
  {
    get { return _privateAlphaValueProperty; }
  }

  public float AlphaValue
  {
    get
    {
      return AlphaValueProperty.GetValue();
    }
    set { AlphaValueProperty.SetValue(value); }
  }

  private readonly Property<bool> _privateEffectEnabledProperty = new Property<bool>();

  public Property<bool> EffectEnabledProperty
  {
    get { return _privateEffectEnabledProperty; }
  }

  public bool EffectEnabled
  {
    get
    {
      return EffectEnabledProperty.GetValue();
    }
    set { EffectEnabledProperty.SetValue(value); }
  }

  /// <summary>
  /// Holds the class background texture; CreateControls leaves it unset for the Simple class.
  /// </summary>
  private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();

  public Property<Texture2D> MaterialClassProperty
  {
    get { return _privateMaterialClassProperty; }
  }

  public Texture2D MaterialClass
  {
    get
    {
      return MaterialClassProperty.GetValue();
    }
    set { MaterialClassProperty.SetValue(value); }
  }

  #endregion

  public JewelElementClassBlock(Data.StoneData stoneData, MaterialClassType classType, int count)
    : base("BuildingsPanel/Jewelry/Safe/JewelElementClassBlock")
  {
    _stoneData = stoneData;
    _classType = classType;
    _count = count;
  }

  public void Click()
  {
    // A class with nothing in stock does nothing on click: no sound and no Clicked event.
    if (_count == 0)
    {
      return;
    }

    SoundManager.Instance.PlaySoundByName("tap_material");

    if (Clicked != null)
    {
      Clicked(_stoneData, _classType, _count);
    }
  }

  public void OnPressStart()
  {
    // Pressing an empty class shows no effect, and OnPressEnd has the same guard, so the effect is
    // only switched off for blocks that could switch it on.
    if (_count == 0)
    {
      return;
    }

    ToggleEffect(true);
  }

  public void OnPressEnd()
  {
    if (_count == 0)
    {
      return;
    }

    ToggleEffect(false);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    // The count text uses "," as its separator, and the instance is scaled to half size in x and
    // y.
    InStockCount = Helper.FormatNumberWithSeparator(_count, ",", false);
    Instance.transform.localScale = new Vector3(1 / 2f, 1 / 2f, 1f);
    // Empty classes are drawn at half alpha, which matches their inert click and press handlers.
    AlphaValue = _count > 0
      ? 1
      : 0.5f;

    var iconName = _stoneData.Stone.GetIconByLevel(_classType);

    // Without an icon name for this class, the icon property is left untouched.
    if (!string.IsNullOrEmpty(iconName))
      SetImage(IconProperty, iconName, false);

    FrameColor = DataHelper.GetMaterialClassTypeColor(_classType, false);

    // Non-Simple classes load a background whose name ends with the enum's integer value. For
    // example, a class whose value is 3 loads "materialClassBackground/material_background3".
    if (_classType != MaterialClassType.Simple)
      SetImageFromResource(MaterialClassProperty, "materialClassBackground/material_background" + (int)_classType, false, false);
  }

  protected virtual void ToggleEffect(bool show)
  {
    EffectEnabled = show;
  }
}
