/*
 * A craft percentage bonus item that only forwards the material boosts, count and prefab, with an
 * empty prefab name as the default, to the base.
 */
using System.Collections.Generic;

namespace Veltelix {
public class CraftPercentageBonusItem : global::CraftPercentageBonusItem {
  public CraftPercentageBonusItem(List<MaterialBoost> materialBoost, int count, string prefab = "")
    : base(materialBoost, count, prefab) {}
}
}
