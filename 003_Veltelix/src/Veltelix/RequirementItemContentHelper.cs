/*
 * Adds a 17-unit spacer at the top of a requirement item's background.
 */
namespace Veltelix {
public class RequirementItemContentHelper : IRequirementItemContentHelper {
  public void AddUpSpacing(DynamicControl bg) {
    bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17));
  }
}
}
