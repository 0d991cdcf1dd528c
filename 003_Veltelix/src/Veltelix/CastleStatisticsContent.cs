/*
 * Castle statistics tab content that passes null as the base's second argument and starts with a
 * 16-unit top spacer.
 */
namespace Veltelix {
public class CastleStatisticsContent : global::CastleStatisticsContent {
  public CastleStatisticsContent(TabControl tabControl) : base(tabControl, null) {
  }
  
  protected override void TopSpacing() {
    Content.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
  }
}
}
