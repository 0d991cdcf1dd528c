/// <summary>
/// Header block from the "BuyVipAccount/TopDescriptionBlock" prefab; its single bindable text is
/// set from Language in the constructor and not changed elsewhere in this class.
/// </summary>
public class VipDescriptionBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    
    public VipDescriptionBlock() : base("BuyVipAccount/TopDescriptionBlock")
    {
        DescriptionText = Language.Vip_Dialog.UseAdvantagesOfVipStatusByActivatingItWithVipPointsEachNextLevelOfVipStatusGivesNewBonuses;
    }
    
    public EZData.Property<string> DescriptionTextProperty => _privateDescriptionTextProperty;
    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }
}
