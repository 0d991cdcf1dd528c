/// <summary>
/// Header row for a bonus section; its caption is stored in a bindable string property and set from
/// the constructor, which also takes an optional prefab path.
/// </summary>
public class AceBonusHead : DynamicControl
{
    public AceBonusHead(string caption, string prfabName = "Aces/AcePanel/Bonuses/AceBonusHead") : base(prfabName)
    {
        Caption = caption;
    }

    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }
    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }
}
