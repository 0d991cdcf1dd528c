/*
 * Creates the march detail background, kept in _background, with an 11-unit top spacer.
 * AddBottomBorder adds a 12-unit bottom spacer into that same background, so CreateBackgrond must
 * run first.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class CommandCenterMarchDetailPanel : global::CommandCenterMarchDetailPanel {
  protected override void CreateBackgrond() {
    _background = AddChild(new BackgroundControl(10, null));
    _background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
  }
  
  protected override void AddBottomBorder() {
    _background.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
  }
}
}
