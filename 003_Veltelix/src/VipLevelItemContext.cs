/// <summary>
/// EZData context holding one bindable LevelText string, read and written through its Property.
/// </summary>
public class VipLevelItemContext : EZData.Context
{
    private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();

    public EZData.Property<string> LevelTextProperty => _privateLevelTextProperty;
    public string LevelText
    {
        get { return LevelTextProperty.GetValue(); }
        set { LevelTextProperty.SetValue(value); }
    }
}
