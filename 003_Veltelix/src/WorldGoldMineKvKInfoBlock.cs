/*
 * Shows a fixed info text and description about the gold mine, with a close button that goes back.
 * The description is measured each time the size is asked for, so the panel height follows the
 * length of the localized text.
 */
using EZData;
using UnityEngine;

public class WorldGoldMineKvKInfoBlock : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public WorldGoldMineKvKInfoBlock() : base("World/KingdomsBattle/WorldGoldMineKvKInfoBlock")
    {
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public void CloseClick()
    {
        PanelManager.Back();
    }

    public override Point PreferableSize
    {
        get
        {
            // The label's measured height is rounded to whole units and handed to the size
            // controller under "description" before the base size is computed; for example 123.6
            // becomes 124.
            var messageHeight = Mathf.RoundToInt(NGUIMath.CalculateRelativeWidgetBounds(Find("description")).size.y);
            _preferableSizeController.SetParameter("description", messageHeight);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Both texts are set once at creation and are not refreshed on later updates.
        Text = Language.Locations_Dialog.InfoGoldOfGodsMine_SpeedText;
        Description = Language.Locations_Dialog.InfoGoldOfGodsMine_Text;
    }
}
