/*
 * Town statistics content on the "EmptyControlWithBackground" prefab. It has a 16-unit top spacer
 * and a 2-unit spacer added to the scroll area before the items, with nothing after them.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class TownStatisticsContent : global::TownStatisticsContent
{
  public TownStatisticsContent(TabControl tabControl) : base(tabControl, "EmptyControlWithBackground")
  {
  }

  protected override void TopSpacing()
  {
    AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
  }

  protected override void ItemsTopSpacing()
  {
    _scroll.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(2));
  }

  protected override void ItemsBottomSpacing()
  {
  }
}
}
