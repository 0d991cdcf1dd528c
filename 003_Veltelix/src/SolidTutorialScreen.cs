using UnityEngine;

/// <summary>
/// A full-screen state with no target; with no shading and no blocker it turns the input blocker
/// off completely.
/// </summary>
public class SolidTutorialScreen : ITutorialScreen
{
    private bool _shadingVisible;
    private bool _blockerVisible;

    public SolidTutorialScreen(bool isShaded, bool isBlocked)
    {
        _shadingVisible = isShaded;
        _blockerVisible = isBlocked;
    }

    public void Show()
    {
        // If solid doesnt need to be visible
        if (!_shadingVisible && !_blockerVisible)
        {
            // hide all. 
            Ngui.gui.InputBlockerPanel.IsActive = false;
        }
        else
        {
            // Is solid has visible shade or blocked by transparent blocker
            Ngui.gui.InputBlockerPanel.IsActive = true;
        }
        // disable all animations
        Ngui.gui.InputBlockerPanel.ArrowVisible = false;
        Ngui.gui.InputBlockerPanel.RectEffectVisible = false;

        // If this screen has blocker it should be defautl to fill screen like empty screen
        // It is usefull when we need to close any blockers and shades, or update them
        if (_blockerVisible) { Ngui.gui.InputBlockerPanel.SetPosition(new Vector4(1.0f, 1.0f, 0f, 0f)); }
        Ngui.gui.InputBlockerPanel.BlockerVisible = _blockerVisible;
        
        // disable all animations 
        Ngui.gui.InputBlockerPanel.RoundEffectVisible = false;

        // This block dialog anim. Dialog wil be visible based on another screen (dialog)
        Ngui.gui.InputBlockerPanel.DialogShadingVisible = _shadingVisible;

        Ngui.gui.InputBlockerPanel.SpotVisible = false;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisible = false;

        // Old references should be cleared
        Ngui.gui.InputBlockerPanel.TargetObject = null;
        Ngui.gui.InputBlockerPanel.FakeAction = null;
        Ngui.gui.InputBlockerPanel.AdditionalAction = null;
        Ngui.gui.InputBlockerPanel.DialogContinueAction = null;
    }
}
