/*
 * Sets the garrison content's spacing: a control built with (0, 15) goes before the content and
 * one built with (0, 12) after it.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class CommandCenterGarrisonContent : global::CommandCenterGarrisonContent {
  protected override void PreSpacing() {
    AddChild(new SpacingControl(0, 15));
  }
  
  protected override void PostSpacing() {
    AddChild(new SpacingControl(0, 12));
  }
}
}
