/*
 * Shows a topmost connection-error dialog: a caption with its close button hidden, then an alert
 * background holding a ConnectionErrorContent and a bottom spacer. Restart runs the Data
 * "buttonAction" callback or, when there is none, CoreBase.Instance.BeginGame; Support opens the
 * question window and leaves the dialog open. The static IsExist is true from the end of
 * CreateControls until Clean or a restart click. PreferableSize reports a size computed from the
 * children because the constructor clears _isFixedSize.
 */
using System;
using EZData;
using UnityEngine;

/// <summary>
/// Dialog that informs player about the lack of connection to servers/game data
/// </summary>
public class ConnectionErrorDialog : DynamicDialog
{
    //---------------------------------------------------------------------------------
    #region Class members declaration

    protected DialogCaptionControl _caption = null;
    protected DynamicControl _background = null;

    /// <summary>
    /// Shared by every instance: true while a dialog of this type is built and neither cleaned nor
    /// restarted.
    /// </summary>
    public static bool IsExist { get; set; }
    /// <summary>
    /// Set by either button, so callers can tell that the user reacted.
    /// </summary>
    public bool IsUserClickReceived { get; set; }
    protected bool _isFixedSize = true;
    protected Point _cachedSize = new Point();

    #endregion

    //----------------------------------------------------------------------------------
    #region Class UI controls handling

    public ConnectionErrorDialog() : base("EmptyDialogWithShading", new Point(570, UIConsts.Instance.ConnectionErrorDialogHeight))
    {
        Topmost = true;
        _useFullRect = true;
        // Clearing this makes PreferableSize return _cachedSize instead of the 570-wide size
        // passed to the base constructor.
        _isFixedSize = false;
    }

    public override Point PreferableSize
    {
        // Until CreateControls fills _cachedSize, the non-fixed size is whatever new Point()
        // holds.
        get { return _isFixedSize ? base.PreferableSize : _cachedSize; }
    }

    /// <summary>
    /// Creates visual controls and adds them as children of given parent control
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        Topmost = true;
        Ngui.gui.LoadScreenPanel.Visible = true;
        _caption = new DialogCaptionControl(Data.Get<string>("caption"), null, 570);
        // An empty handler is attached, and the close button is hidden just below.
        _caption.CloseClicked += () => { };
        AddChild(_caption);
        _caption.CloseButtonVisible = false;

        _background = AddChild(new AlertBackgroundControl());
        // CreateContent is virtual, so a subclass can supply its own ConnectionErrorContent.
        ConnectionErrorContent errorContent = _background.AddChild(CreateContent());

        AddBgBottomSpacing(_background);

        errorContent.RestartClicked += () =>
        {
            IsUserClickReceived = true;
            IsExist = false;
            // A caller-supplied Action replaces the default restart; IsExist is cleared before it
            // runs, so code in the action already sees no dialog.
            var afterClose = Data.Get<Action>("buttonAction");
            if (afterClose != null)
            {
                afterClose.Invoke();
            }
            else
            {
                CoreBase.Instance.BeginGame();
            }
        };

        errorContent.SupportClicked += () =>
        {
            IsUserClickReceived = true;
            // Support leaves IsExist true and the dialog open.
            HelpBlock.OpenQuestionWindow(true);
        };

        // Width comes from the caption; height is the caption height plus every background child,
        // e.g. a 570x60 caption with children 300 and 20 high gives 570x380.
        if (!_isFixedSize && _caption != null && _background != null)
        {
            var captionSize = _caption.PreferableSize;
            _cachedSize.X = captionSize.X;
            _cachedSize.Y = captionSize.Y;
            for (int i = 0; i < _background.ChildCount; i++)
            {
                var child = _background.GetChild(i);
                _cachedSize.Y += child.PreferableSize.Y;
            }
        }

        // Set last, after both button handlers are attached.
        IsExist = true;
    }

    protected virtual  ConnectionErrorContent CreateContent()
    {
        return new ConnectionErrorContent();
    }

    protected virtual void AddBgBottomSpacing(DynamicControl control)
    {
        control.AddChild(new VBottomBorderSpacingControl(12));
    }
    
    public override void Clean()
    {
        base.Clean();
        // Clearing here makes IsExist false after teardown even when no button was clicked.
        IsExist = false;
    }

    #endregion
}
