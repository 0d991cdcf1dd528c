/*
 * Builds a coordinate-entry dialog: the user types X and Y, and the right button checks them and
 * moves the kingdom map there, while the left button plays a click and closes every panel.
 * UpdateControls resets the title, the error flags, the hidden message and the button labels, then
 * subscribes to the on-screen keyboard's visibility. ClearInputX and ClearInputY empty one field
 * and move the selection frame to it. When the keyboard hides, both frames are hidden. WrongX and
 * WrongY start true and are set false for an invalid coordinate, so false marks the field in
 * error.
 */
using System;
using EZData;
using UnityEngine;

public class GoToPositionBlock : DialogControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    /// <summary>
    /// True means the X field has no error. RightBtnClick sets it false when X is rejected.
    /// </summary>
    private readonly Property<bool> _privateWrongXProperty = new Property<bool>();
    private readonly Property<bool> _privateWrongYProperty = new Property<bool>();
    private readonly Property<string> _privatePositionXProperty = new Property<string>();
    private readonly Property<string> _privatePositionYProperty = new Property<string>();
    private readonly Property<bool> _privateMessageIsVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateMessageLabelProperty = new Property<string>();
    private readonly Property<string> _privateLeftTextProperty = new Property<string>();
    private readonly Property<string> _privateRightTextProperty = new Property<string>();
    /// <summary>
    /// Only one of the two selection frames is shown at a time, for the field being edited.
    /// </summary>
    private readonly Property<bool> _privateSelectionFrameVisibleXProperty = new Property<bool>();
    private readonly Property<bool> _privateSelectionFrameVisibleYProperty = new Property<bool>();

    public GoToPositionBlock() : base("World/GoToPositionBlock")
    {
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<bool> WrongXProperty
    {
        get { return _privateWrongXProperty; }
    }

    public bool WrongX
    {
        get { return WrongXProperty.GetValue(); }
        set { WrongXProperty.SetValue(value); }
    }

    public Property<bool> WrongYProperty
    {
        get { return _privateWrongYProperty; }
    }

    public bool WrongY
    {
        get { return WrongYProperty.GetValue(); }
        set { WrongYProperty.SetValue(value); }
    }

    public Property<string> PositionXProperty
    {
        get { return _privatePositionXProperty; }
    }

    public string PositionX
    {
        get { return PositionXProperty.GetValue(); }
        set { PositionXProperty.SetValue(value); }
    }

    public Property<string> PositionYProperty
    {
        get { return _privatePositionYProperty; }
    }

    public string PositionY
    {
        get { return PositionYProperty.GetValue(); }
        set { PositionYProperty.SetValue(value); }
    }

    public Property<bool> MessageIsVisibleProperty
    {
        get { return _privateMessageIsVisibleProperty; }
    }

    public bool MessageIsVisible
    {
        get { return MessageIsVisibleProperty.GetValue(); }
        set { MessageIsVisibleProperty.SetValue(value); }
    }

    public Property<string> MessageLabelProperty
    {
        get { return _privateMessageLabelProperty; }
    }

    public string MessageLabel
    {
        get { return MessageLabelProperty.GetValue(); }
        set { MessageLabelProperty.SetValue(value); }
    }

    public Property<string> LeftTextProperty
    {
        get { return _privateLeftTextProperty; }
    }

    public string LeftText
    {
        get { return LeftTextProperty.GetValue(); }
        set { LeftTextProperty.SetValue(value); }
    }

    public Property<string> RightTextProperty
    {
        get { return _privateRightTextProperty; }
    }

    public string RightText
    {
        get { return RightTextProperty.GetValue(); }
        set { RightTextProperty.SetValue(value); }
    }

    public Property<bool> SelectionFrameVisibleXProperty
    {
        get { return _privateSelectionFrameVisibleXProperty; }
    }

    public bool SelectionFrameVisibleX
    {
        get { return SelectionFrameVisibleXProperty.GetValue(); }
        set { SelectionFrameVisibleXProperty.SetValue(value); }
    }

    public Property<bool> SelectionFrameVisibleYProperty
    {
        get { return _privateSelectionFrameVisibleYProperty; }
    }

    public bool SelectionFrameVisibleY
    {
        get { return SelectionFrameVisibleYProperty.GetValue(); }
        set { SelectionFrameVisibleYProperty.SetValue(value); }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        Title = Language.Bookmarks_Dialog.EnterCoordinates;
        WrongX = true;
        WrongY = true;
        MessageIsVisible = false;
        LeftText = Language.Common.Cancel;
        RightText = Language.Common.GoTo;

        // Removing before adding keeps repeated UpdateControls calls from stacking duplicate
        // handlers on the keyboard wrapper.
        KeyboardWrapper.Instance.VisibleChanged -= InstanceOnVisibleChanged;
        KeyboardWrapper.Instance.VisibleChanged += InstanceOnVisibleChanged;
    }

    public override void Clean()
    {
        base.Clean();
        // Unsubscribing here stops the keyboard wrapper from calling into a cleaned-up block.
        KeyboardWrapper.Instance.VisibleChanged -= InstanceOnVisibleChanged;
    }

    private void InstanceOnVisibleChanged(bool b)
    {
        // Only hiding matters; when the keyboard shows, the frames stay as ClearInputX or
        // ClearInputY left them.
        if (!b)
        {
            SelectionFrameVisibleX = false;
            SelectionFrameVisibleY = false;
        }
    }

    /// <summary>
    /// Clearing the field also marks it as the active one by showing its frame and hiding the
    /// other.
    /// </summary>
    public void ClearInputX()
    {
        PositionX = string.Empty;
        SelectionFrameVisibleX = true;
        SelectionFrameVisibleY = false;
    }

    public void ClearInputY()
    {
        PositionY = string.Empty;
        SelectionFrameVisibleX = false;
        SelectionFrameVisibleY = true;
    }

    public void LeftBtnClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.CloseAll();
    }

    /// <summary>
    /// Each click clears earlier errors first. Both coordinates are checked independently, so both
    /// fields can be flagged in one pass, and either one sets the same message.
    /// </summary>
    public virtual void RightBtnClick()
    {
        WrongX = true;
        WrongY = true;
        MessageIsVisible = false;
        var hasError = false;

        // Empty input and a lone "-" are rejected before int.Parse, which would throw on them.
        if (string.IsNullOrEmpty(PositionX) || string.Equals(PositionX, "-") ||
            (int.Parse(PositionX) > CoreBase.Params.MAX_MAP_X_COORD) || int.Parse(PositionX) < 0)
        {
            // Accepted X runs from 0 to MAX_MAP_X_COORD inclusive; for example "-5" parses to -5
            // and fails the lower bound.
            MessageLabel = Language.Bookmarks_Dialog.EnteredWrongCoordinates;
            WrongX = false;
            hasError = true;
        }

        // Y follows the same rule with MAX_MAP_Y_COORD as its upper bound.
        if (string.IsNullOrEmpty(PositionY) ||
            string.Equals(PositionY, "-") ||
            (int.Parse(PositionY) > CoreBase.Params.MAX_MAP_Y_COORD) || int.Parse(PositionY) < 0)
        {
            MessageLabel = Language.Bookmarks_Dialog.EnteredWrongCoordinates;
            WrongY = false;
            hasError = true;
        }

        // On any error the message is shown and nothing else happens: no click sound and no
        // navigation.
        if (hasError)
        {
            MessageIsVisible = true;
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");
        // Both strings have already parsed as in-range integers, so converting them gives the same
        // values that were checked.
        var pt = new Point(Convert.ToInt32(PositionX), Convert.ToInt32(PositionY));
        GoToPoint(pt);
    }

    private void GoToPoint(Point pt)
    {
        CoreBase.Game.KingdomManager.NavigateToLocation(pt, false);
    }
}
