/*
 * Panel that shows VIP shop items for the item group named in its panel data, under a caption also
 * taken from that data, and rebuilds the items whenever it is reset.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class VipItemsPanel : CaptionPanel
{
    private VipItemsContent _vipShopContent;
    
    protected override void CreateControls()
    {
        base.CreateControls();
        
        Caption = Data.Get<string>("captionName");

        _vipShopContent = IoCSetup.Resolve<VipItemsContent>();
        AddChild(_vipShopContent);
        RebuildItems();
    }
    
    protected override void Reset()
    {
        base.Reset();
        
        RebuildItems();
    }

    private void RebuildItems()
    {
        ItemType itemType = Data.Get<ItemType>("itemType");
 
        // A zero item type or item group means there is nothing to show, so the existing content
        // is left unchanged.
        if (itemType == 0) return;
        
        ItemGroup itemGroup = Data.Get<ItemGroup>("itemGroup");
        
        if (itemGroup == 0) return;

        _vipShopContent.RebuildItems(itemGroup);
    }
    
    
}
