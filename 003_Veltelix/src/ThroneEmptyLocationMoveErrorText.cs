/*
 * Dynamic control built from the kingdom-move location prefab that exposes one bindable text, set
 * once from the constructor argument.
 */
using EZData;
public class ThroneEmptyLocationMoveErrorText : DynamicControl
{
    public ThroneEmptyLocationMoveErrorText(string text)
        : base("World/EmptyLocationMoveKingdom")
    {
        Text = text;
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
    }
}
