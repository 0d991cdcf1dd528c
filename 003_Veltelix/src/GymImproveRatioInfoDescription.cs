/*
 * Text block on its own gym prefab; its bindable Text is set from the constructor argument and can
 * later be replaced through the setter.
 */
using EZData;

public class GymImproveRatioInfoDescription : DynamicControl
{
    public GymImproveRatioInfoDescription(string text)
        : base("Gym/Dialog/GymImproveRatioInfoDescription")
    {
        Text = text;
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
}
