
/// <summary>
/// Warning shown by JewelryStashContent when the rune filter leaves no stones to list. It uses the
/// same layout name as the description-style warning, and it sets its label and description once,
/// in the constructor, from Language.Runes_Dialog; nothing updates them afterwards.
/// </summary>
public class NoStonesWithFilterWarning : DynamicControl
{
  #region properties

  private readonly EZData.Property<string> _privateLabelProperty = new EZData.Property<string>();

  public EZData.Property<string> LabelProperty
  {
    get { return _privateLabelProperty; }
  }

  public string Label
  {
    get
    {
      return LabelProperty.GetValue();
    }
    set { LabelProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

  public EZData.Property<string> DescriptionProperty
  {
    get { return _privateDescriptionProperty; }
  }

  public string Description
  {
    get
    {
      return DescriptionProperty.GetValue();
    }
    set { DescriptionProperty.SetValue(value); }
  }

  #endregion

  public NoStonesWithFilterWarning()
    : base("BuildingsPanel/StoneShop/NoStonesWarningWithDescription")
  {
    Label = Language.Runes_Dialog.YouDontHaveRunesWithTheseParameters;
    Description = Language.Runes_Dialog.TryChangeYourSearchSettingsOrCreateDesiredRune;
  }
}
