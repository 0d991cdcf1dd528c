/*
 * Colour and sprite-name constants for the building improvement price widgets. The colours are hex
 * strings without a hash. The icon names come in two sets, the plain resource icons and the Ext
 * icons, and each set has one name for each of the five resources.
 */
namespace Veltelix {
public class BuildingImproveBlockPriceItemWidgetConst
{
    public const string ValueTextColor = "FF0000";            // red
    public const string CaptionTextColor = "FFE49C";

    public BuildingImproveBlockPriceItemWidgetConst()
    {

    }
}

public class BuildingImproveBlockPriceWidgetConst
{
    /// <summary>
    /// A price is shown in RequiredColor or NotRequiredColor depending on whether it is required;
    /// these hold the same values as the price item's two colours.
    /// </summary>
    public const string RequiredColor = "FF0000";    
    public const string NotRequiredColor = "FFE49C"; 

    public const string IconFoodName = "resource_food";
    public const string IconWoodName = "resource_wood";
    public const string IconIronName = "resource_iron";
    public const string IconStoneName = "resource_stone";
    public const string IconSilverName = "serebro";

    public const string FoodExtIconName = "resource_ale";
    public const string WoodExtIconName = "resource_timber";
    public const string MetalExtIconName = "resource_steel";
    public const string StoneExtIconName = "resource_plates";
    public const string SilverExtIconName = "resource_toriar";

    public BuildingImproveBlockPriceWidgetConst()

    {

    }
}
}
