/*
 * Error state for a stone already at the highest class. CreateControls reads the stone provider
 * from Data and sets the text to its max-level message, prefixed with the overridable main colour.
 */
using EZData;

public class MaxJewelClassErrorBlock : DynamicControl
{
    private readonly Property<string> _privateInfoTextProperty = new Property<string>();

    public MaxJewelClassErrorBlock() : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/ClassError")
    {
    }

    public Property<string> InfoTextProperty
    {
        get { return _privateInfoTextProperty; }
    }

    public string InfoText
    {
        get { return InfoTextProperty.GetValue(); }
        set { InfoTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        var stoneProvider = Data.Get<StoneProvider>("stoneProvider");
        // The class name passed is always the entry at index 6 of the localised class-name list,
        // whatever stone is selected.
        InfoText = MainTextColor() + stoneProvider.TextProvider.CombineStoneMaxLevel((string)Language.Jewellery_Dialog.StoneClassType[6]);
    }

    protected virtual string MainTextColor()
    {
        return "[DCA563]";
    }
}
