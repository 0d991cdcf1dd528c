/*
 * A hint control for the armor information dialog that loads its layout from a resource path and
 * exposes one text property, set once from the constructor.
 */
using EZData;

public class ThroneEmperorArmorInformationHint : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public ThroneEmperorArmorInformationHint(string text) : base("WorldThrone/Presents/ArmorInfo/ThroneEmperorArmorInformationHint")
    {
        Text = text;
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
}
