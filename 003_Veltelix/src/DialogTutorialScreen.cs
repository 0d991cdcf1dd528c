/*
 * Keeps a dialog's text, button caption and continue callback, and on Show writes them into the
 * shared Ngui.gui.InputBlockerPanel after a virtual ConfigureDialog step decides which panel
 * effects are visible. The setters can be called any number of times before Show, and the stored
 * values stay until they are replaced. Show also queues a 1.2 second delayed step that raises the
 * next button's widget alpha to 1 if the dialog is still up by then.
 */
using UnityEngine;

public class DialogTutorialScreen : ITutorialScreen
{
    protected System.Action _dialogContinueAction;
    protected string _description;
    protected string _btnCaption;

    public DialogTutorialScreen()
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

    public void UpdateContinueAction(System.Action action)
    {
        _dialogContinueAction = action;
    }

    public void Update(string description, string btnCaption, System.Action action)
    {
        UpdateCaptions(description, btnCaption);
        UpdateContinueAction(action);
    }

    public void Show()
    {
        // ConfigureDialog runs before the text and visibility are applied, so a subclass override
        // can change the effect flags without touching the dialog content.
        ConfigureDialog();

        Ngui.gui.InputBlockerPanel.DialogContinueAction = _dialogContinueAction;
        Ngui.gui.InputBlockerPanel.AnimateText(_description);
        Ngui.gui.InputBlockerPanel.ContinueCaption = _btnCaption;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisible = true;
        // StopWait and Wait use the same key, so a delayed finalize left by an earlier Show is
        // stopped before a new one is queued.
        Helper.StopWait("DialogTutorialScreen.FinalizeDialog");
        Helper.Wait(1.2f, FinalizeDialog, "DialogTutorialScreen.FinalizeDialog");
    }

    protected virtual void ConfigureDialog()
    {
        Ngui.gui.InputBlockerPanel.IsActive = true;
        Ngui.gui.InputBlockerPanel.SpotVisible = false;
        Ngui.gui.InputBlockerPanel.ArrowVisible = false;
        Ngui.gui.InputBlockerPanel.RectEffectVisible = false;
        Ngui.gui.InputBlockerPanel.BlockerVisible = false;
        Ngui.gui.InputBlockerPanel.RoundEffectVisible = false;
        Ngui.gui.InputBlockerPanel.DialogShadingVisible = true;
    }

    private void FinalizeDialog()
    {
        // The dialog may have been hidden by another screen during the 1.2 second delay, so the
        // alpha is only raised while it is still visible; the bool casts use Unity object
        // truthiness, so a destroyed button or widget counts as absent.
        if (Ngui.gui.InputBlockerPanel.TutorialDialogVisible && (bool)Ngui.gui.InputBlockerPanel.NextButtonGameObject)
        {
            UIWidget w = Ngui.gui.InputBlockerPanel.NextButtonGameObject.GetComponent<UIWidget>();
            if ((bool)w)
            {
                w.alpha = 1.0f;
            }
        }
    }
}
