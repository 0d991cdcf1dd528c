/*
 * Exposes one bindable flag, TextVisible, for the Roulette/ChooseBlock prefab; reading and writing
 * it go through TextVisibleProperty.
 */
using EZData;

public class RouletteChooseBlock : DynamicControl
{
    private readonly Property<bool> _privateTextVisibleProperty = new Property<bool>();

    public RouletteChooseBlock() : base("Roulette/ChooseBlock")
    {
    }

    public Property<bool> TextVisibleProperty { get { return _privateTextVisibleProperty; } }

    public bool TextVisible
    {
        get { return TextVisibleProperty.GetValue(); }
        set { TextVisibleProperty.SetValue(value); }
    }
}
