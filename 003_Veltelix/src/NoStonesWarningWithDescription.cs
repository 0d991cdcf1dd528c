/// <summary>
/// Основное сообщение с тельцем объясниловом о том как можноно раздобыть
/// </summary>
public class NoStonesWarningWithDescription : NoStonesWarning
{
    /// <summary>
    /// Backing storage for Description, kept in an EZData property like Label in the base class.
    /// </summary>
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    /// <summary>
    /// The base constructor runs first and sets Label. Description is then read once from
    /// NoStonesHintLabel, which JewelTextProvider returns as an empty string.
    /// </summary>
    public NoStonesWarningWithDescription(IStoneTextProvider provider) : base(provider, "BuildingsPanel/StoneShop/NoStonesWarningWithDescription")
    {
        Description = provider.NoStonesHintLabel;
    }

    public EZData.Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }
}
