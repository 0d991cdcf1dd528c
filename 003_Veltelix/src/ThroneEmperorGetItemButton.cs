/*
 * A button with a bindable CanTakeItem flag; Click hides the button before raising Clicked, so it
 * cannot be pressed again until it is shown.
 */
using EZData;

public class ThroneEmperorGetItemButton : DynamicControl
{
  private readonly Property<bool> _privateCanTakeItemProperty = new Property<bool>();

  public Property<bool> CanTakeItemProperty => this._privateCanTakeItemProperty;

  public bool CanTakeItem
  {
    get => this.CanTakeItemProperty.GetValue();
    set => this.CanTakeItemProperty.SetValue(value);
  }

  public ThroneEmperorGetItemButton()
    : base("WorldThrone/Presents/ThroneEmperorGetItemButton")
  {
  }

  public event EmptyHandler Clicked;

  public void Click()
  {
    this.Visible = false;
    if (this.Clicked == null)
      return;
    this.Clicked();
  }
}
