/*
 * Shows an introductory dialog on the shared input blocker panel, with shading on and no spot,
 * arrow, blocker or animated effects. It keeps the same captions and continue action as
 * DialogTutorialScreen, but its Show deactivates the next button and does not schedule any later
 * step that would bring the button back. Each Show applies the values stored by the most recent
 * Update, UpdateCaptions or UpdateContinueAction call.
 */
using System;
using UnityEngine;

public class IntroDialogTutorialScreen : ITutorialScreen
{
    private Action _dialogContinueAction;
    private string _description;
    private string _btnCaption;

    public IntroDialogTutorialScreen()
    {
        _dialogContinueAction = null;
        _description = string.Empty;
        _btnCaption = string.Empty;
    }

    public void UpdateCaptions(string description, string btnCaption)
    {
        _description = description;
        _btnCaption = btnCaption;
    }

    public void UpdateContinueAction(Action action)
    {
        _dialogContinueAction = action;
    }

    public void Update(string description, string btnCaption, Action action)
    {
        UpdateCaptions(description, btnCaption);
        UpdateContinueAction(action);
    }

    public void Show()
    {
        // Activate only component which disable all input except dialog
        Ngui.gui.InputBlockerPanel.IsActive = true;

        // Disable all exept dialog
        Ngui.gui.InputBlockerPanel.SpotVisible = false;
        Ngui.gui.InputBlockerPanel.ArrowVisible = false;
        Ngui.gui.InputBlockerPanel.RectEffectVisible = false;
        Ngui.gui.InputBlockerPanel.BlockerVisible = false;
        Ngui.gui.InputBlockerPanel.RoundEffectVisible = false;
        Ngui.gui.InputBlockerPanel.DialogShadingVisible = true;

        // Always hide it because here no actios and button is active
        Ngui.gui.InputBlockerPanel.NextButtonGameObject.SetActive(false);

        // The continue action and caption are still passed to the panel even though the next
        // button was just deactivated; nothing in this class reactivates it, so it stays off until
        // other code turns it on.
        Ngui.gui.InputBlockerPanel.DialogContinueAction = _dialogContinueAction;
        Ngui.gui.InputBlockerPanel.AnimateText(_description);
        Ngui.gui.InputBlockerPanel.ContinueCaption = _btnCaption;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisible = true;
    }
}
