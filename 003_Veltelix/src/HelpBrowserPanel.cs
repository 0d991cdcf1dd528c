/*
 * Captioned help panel that hosts a native browser child. Back goes to the browser once it has
 * been created, while Close skips the browser and uses the base Back.
 */
using UnityEngine;

public class HelpBrowserPanel : CaptionPanel
{
  private NativeBrowerControl _browser;
  public HelpBrowserPanel()
  {
  }
  protected override void CreateControls()
  {
    base.CreateControls();
    Caption = Language.Menu_Dialog.HowToPlay;
    _browser = AddChild<NativeBrowerControl>();
  }
  public override bool Back()
  {
    return (_browser != null) ? _browser.Back() : base.Back();
  }
  public override bool Close()
  {
    return base.Back();
  }
}
