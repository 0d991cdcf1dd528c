/*
 * Bindable content block that shows a count with a caption. A null or empty prefab falls back to
 * the embassy units prefab, and a null or empty caption falls back to the localized onslaught
 * text, which is written into CountText during construction. CountValue and CountValueString are
 * separate bound properties set by callers; nothing here keeps them in step.
 */
using EZData;

public class CommonUnitsContent : DynamicControl
{
  public CommonUnitsContent(string prefab = null, string caption = null)
    : base((!string.IsNullOrEmpty(prefab))?prefab : "BuildingsPanel/Embassy/UnitsContent")
  {
    CountText = (!string.IsNullOrEmpty(caption)) ? caption : Language.Embassy_Dialog.TotalForcesReadyForOnslaught;
  }

  private readonly Property<int> _privateCountValueProperty = new Property<int>();
  public Property<int> CountValueProperty
  {
    get { return _privateCountValueProperty; }
  }
  public int CountValue
  {
    get { return CountValueProperty.GetValue(); }
    set { CountValueProperty.SetValue(value); }
  }

  private readonly Property<string> _privateCountValueStringProperty = new Property<string>();
  public Property<string> CountValueStringProperty
  {
    get { return _privateCountValueStringProperty; }
  }
  public string CountValueString
  {
    get { return CountValueStringProperty.GetValue(); }
    set { CountValueStringProperty.SetValue(value); }
  }

  private readonly Property<string> _privateCountTextProperty = new Property<string>();
  public Property<string> CountTextProperty
  {
    get { return _privateCountTextProperty; }
  }
  public string CountText
  {
    get { return CountTextProperty.GetValue(); }
    set { CountTextProperty.SetValue(value); }
  }
 
}
