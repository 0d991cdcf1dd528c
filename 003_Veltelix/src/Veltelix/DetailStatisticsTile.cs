/*
 * A statistics tile that passes false as the base's last argument. It wraps the value in a red
 * colour tag when isRed is set and places its content under the "Border" child.
 */
using UnityEngine;

namespace Veltelix {
public class DetailStatisticsTile : global::DetailStatisticsTile{
  public DetailStatisticsTile(int surface, string caption, string value, string buildingLevel = "",
    bool isMark = false, bool isRed = false)
    : base(surface, caption, value, buildingLevel, isMark, isRed, false) {
    if (isRed) {
      _value = string.Concat("[ff0000]", _value, "[-]");
    }
  }

  public override Transform ContentTransform {
    get {
      return Find("Border");
    }
  }
}
}
