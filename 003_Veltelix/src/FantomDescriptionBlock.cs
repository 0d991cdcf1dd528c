/*
 * A dialog content block on the "Fantom/FantomDescriptionBlock" layout that exposes three bindable
 * strings. CreateControls fills the main text and the close-button label from the language tables.
 * PreferableSize sizes the block to the measured height of the main text.
 */
using EZData;
using UnityEngine;

internal class FantomDescriptionBlock : DynamicControl
{
    private readonly int _substate;

    public FantomDescriptionBlock(int substate) : base("Fantom/FantomDescriptionBlock")
    {
        _substate = substate;
    }

    /// <summary>
    /// Each Property&lt;T&gt; field is the bindable store the layout reads, and the plain property
    /// beside it only wraps GetValue and SetValue.
    /// </summary>
    private readonly Property<string> _privateMainTextProperty = new Property<string>();
    public Property<string> MainTextProperty
    {
        get { return _privateMainTextProperty; }
    }

    public string MainText
    {
        get { return MainTextProperty.GetValue(); }
        set { MainTextProperty.SetValue(value); }
    }


    private readonly Property<string> _privateTitleLabelProperty = new Property<string>();
    public Property<string> TitleLabelProperty
    {
        get { return _privateTitleLabelProperty; }
    }

    public string TitleLabel
    {
        get { return TitleLabelProperty.GetValue(); }
        set { TitleLabelProperty.SetValue(value); }
    }


    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();
    public Property<string> CloseButtonTextProperty
    {
        get { return _privateCloseButtonTextProperty; }
    }

    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }


    public override Point PreferableSize
    {
        get
        {
            // The MainText widget's bounds are measured relative to the content transform. The
            // rounded height is passed as the "height" parameter before the base size is computed,
            // so the block grows with the text.
            Bounds labelBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform, Find("MainText"));
            _preferableSizeController.SetParameter("height", Mathf.RoundToInt(labelBounds.size.y));
            return base.PreferableSize;
        }
    }

    public void Cancel()
    {
        // Cancel closes the block by stepping back through the panel manager.
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The two description parts are joined with a blank line between them.
        MainText = Language.Message.FantomItemDescriptionPart1 + "\n\n" + Language.Message.FantomItemDescriptionPart2;
        CloseButtonText = Language.Common.Close;
    }
}
