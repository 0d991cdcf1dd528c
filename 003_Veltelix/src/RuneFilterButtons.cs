/// <summary>
/// Apply raises ApplyEvent when it has subscribers; Cancel only calls PanelManager.Back and raises
/// nothing.
/// </summary>
public class RuneFilterButtons : DynamicControl
{
  public RuneFilterButtons()
    : base("BuildingsPanel/RuneShop/Filter/RuneFilterButtons")
  {
  }

  public event EmptyHandler ApplyEvent;

  public void ApplyClick()
  {
    if (ApplyEvent != null)
    {
      ApplyEvent();
    }
  }

  public void CancelClick()
  {
    PanelManager.Back();
  }
}
