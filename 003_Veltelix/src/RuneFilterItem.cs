/// <summary>
/// One checkbox row in the rune filter dialog, identified by the Id it is built with. Click flips
/// Checked first and then raises CheckedEvent, so handlers see the new value; for example, an
/// unchecked item with Id 4 sends (4, true). Setting Checked directly raises no event.
/// </summary>
public class RuneFilterItem : DynamicControl
{
  #region properties

  private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

  public EZData.Property<string> TextProperty
  {
    get { return _privateTextProperty; }
  }

  public string Text
  {
    get
    {
      return TextProperty.GetValue();
    }
    set { TextProperty.SetValue(value); }
  }

  private readonly EZData.Property<bool> _privateCheckedProperty = new EZData.Property<bool>();

  public EZData.Property<bool> CheckedProperty
  {
    get { return _privateCheckedProperty; }
  }

  public bool Checked
  {
    get
    {
      return CheckedProperty.GetValue();
    }
    set { CheckedProperty.SetValue(value); }
  }

  public int Id { get; private set; }

  #endregion

  public event Parameter2Handler<int, bool> CheckedEvent;

  public RuneFilterItem(int id)
    : base("BuildingsPanel/RuneShop/Filter/RuneFilterItem")
  {
    Id = id;
  }

  public void Click()
  {
    Checked = !Checked;
    if (CheckedEvent != null)
    {
      CheckedEvent(Id, Checked);
    }
  }
}
