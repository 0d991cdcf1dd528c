/// <summary>
/// Базовое сообщение для открытия соответвующего диалога по нужному заклиненному драгоценному камню
/// </summary>
public class NoStonesWarning : DynamicControl
{
    /// <summary>
    /// Провайдер данных о трех разных классах камней (камень, руна, фрагмент руны)
    /// </summary>
    protected IStoneTextProvider _provider;

    public NoStonesWarning(IStoneTextProvider provider)
        : this(provider, "BuildingsPanel/StoneShop/NoStonesWarning")
    {
    }

    public NoStonesWarning(IStoneTextProvider provider, string prefabName)
        : base(prefabName)
    {
        _provider = provider;
        // The label is set once, when the warning is built. Changing the provider later does not
        // update it.
        Label = _provider.NoStonesLabel;
    }

    /// <summary>
    /// The view binds to this property; Label reads it and writes through it.
    /// </summary>
    private readonly EZData.Property<string> _privateLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> LabelProperty
    {
        get
        {
            return _privateLabelProperty;
        }
    }

    /// <summary>
    /// Сообщение
    /// </summary>
    public string Label
    {
        get
        {
            return LabelProperty.GetValue();
        }
        set
        {
            LabelProperty.SetValue(value);
        }
    }
}
