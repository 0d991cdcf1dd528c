/// <summary>
/// A tab button built from the BuildingsPanel/Tab prefab that shows the caption it is given.
/// </summary>
public class BuildingPanelTab : TabButton
{
  public BuildingPanelTab(string caption) : base("BuildingsPanel/Tab")
  {
    Text = caption;
  }
}
