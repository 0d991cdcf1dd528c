/*
 * Shows the scout unit's characteristics in the barrack panel, with its own prefab and size, and
 * resets the carrying-capacity value to "0" after each base units update.
 */
using UnityEngine;

public class BarrackScoutCharacteristicsBlock : BarrackCharacteristicsBlock
{
  public BarrackScoutCharacteristicsBlock()
    : base("BuildingsPanel/Barrack/Unit/BarrackScoutUnitCharacteristicsBlock")
  {
    
  }
  public override Point PreferableSize
  {
    get { return new Point(768, 369); }
  }
  protected override void UnitsUpdated()
  {
    base.UnitsUpdated();
    
    CarryingCapacityValue = "0";
  }
}
