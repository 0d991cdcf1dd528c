/*
 * A statistics layout helper in which the three spacing methods add the same 5-unit spacer. The
 * tile group container is created with null whatever prefab name is passed, and line separators
 * and group spacing add nothing.
 */
namespace Veltelix {
public class DetailStatisticsHelper : IDetailStatisticsHelper {
  public void AddTileGroupSpacing(DynamicControl layout) {
    layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
  }

  public void AddTileGroupOptionalSpacing(DynamicControl layout) {
    layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
  }

  public void AddSeparatorSpacing(DynamicControl layout) {
    layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
  }

  public DetailTilesGroupContainer CreateDetailTilesGroupContainer(string prefabName = "") {
    return new DetailTilesGroupContainer(null);
  }

  public void CreateLineSeparator(DynamicControl layout, DynamicControl parentLayout) {
  }

  public void CreateGroupSpacing(DynamicControl layout, DynamicControl parentLayout, int height) {
  }
}
}
