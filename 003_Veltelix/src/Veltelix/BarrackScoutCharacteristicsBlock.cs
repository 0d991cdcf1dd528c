/*
 * Scout variant of the characteristics block: it uses its own prefab and, after the base update,
 * always shows a carrying capacity of "0".
 */
using UnityEngine;

namespace Veltelix {
public class BarrackScoutCharacteristicsBlock : BarrackCharacteristicsBlock {
  public BarrackScoutCharacteristicsBlock()
    : base("BuildingsPanel/Barrack/Unit/BarrackScoutUnitCharacteristicsBlock") {}

  protected override void UnitsUpdated() {
    base.UnitsUpdated();
    CarryingCapacityValue = "0";
  }
}
}
