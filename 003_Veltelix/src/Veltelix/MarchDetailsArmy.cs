/*
 * Keeps every march army detail block 722 units wide.
 */
using System;
using Braredex.Vikings.Server.API;

namespace Veltelix {
public class MarchDetailsArmy : global::MarchDetailsArmy {
  public MarchDetailsArmy(Data.MarchBaseData march)
    : base(march) {
  }

  public override Point PreferableSize {
    get {
      // Animal-gathering and treasure-exploring marches get a fixed 722 by 283 size, while other
      // marches keep the base height.
      if (_marchBase.Type == MarchType.GetMarchAnimals || _marchBase.Type == MarchType.TreasureExplore) {
        return new Point(722, 283);
      }
      Point size = base.PreferableSize;
      size.X = 722;
      return size;
    }
  }
}
}
