/// <summary>
/// Shows a count and an integer state that RuneSelectFilterDialog sets: State 2 when no item is
/// checked, 0 when all are and 1 otherwise. The control itself only forwards Click to ClickEvent
/// when subscribed, and the dialog reads State to decide whether that click checks or clears
/// everything.
/// </summary>
public class RuneFilterCounter : DynamicControl
{
  #region Properties

  private readonly EZData.Property<int> _privateCounterProperty = new EZData.Property<int>();

  public EZData.Property<int> CounterProperty
  {
    get { return _privateCounterProperty; }
  }

  public int Counter
  {
    get
    {
      return CounterProperty.GetValue();
    }
    set { CounterProperty.SetValue(value); }
  }

  private readonly EZData.Property<int> _privateStateProperty = new EZData.Property<int>();

  public EZData.Property<int> StateProperty
  {
    get { return _privateStateProperty; }
  }

  public int State
  {
    get
    {
      return StateProperty.GetValue();
    }
    set { StateProperty.SetValue(value); }
  }

  #endregion

  public event EmptyHandler ClickEvent;

  public RuneFilterCounter()
    : base("BuildingsPanel/RuneShop/Filter/RuneFilterCounter")
  {
  }

  public void Click()
  {
    if (ClickEvent != null)
    {
      ClickEvent();
    }
  }
}
