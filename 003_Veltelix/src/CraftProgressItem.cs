/*
 * Wraps an item crafting timer for the progress list, and lets the player finish it for free near
 * the end by asking the server to complete the craft.
 */
using Data;

public class CraftProgressItem : ProgressItem
{
    public CraftData Data { get; private set; }

    public CraftProgressItem(CraftData data) : base(data)
    {
        Data = data;
        // Turns on the base check, so FreeBoostEnabled becomes true once the remaining time drops
        // under the free-speedup threshold.
        _checkFreeAcceleration = true;
        ActionName = Language.City_Dialog.CreatingItem;
    } 

    public override void Accelerate()
    {
        PanelManager.ShowCraftSpeedup(TimerData.TimerKey);
    }
    
    protected override void FreeAccelerateInternal()
    {
        CoreBase.Server.Craft.CompleteCraft(CoreBase.Game.User.CurrentCityId, Data.Key);
    }

    public override void IconClick()
    {
        if (Data != null)
            PanelManager.OpenCraftArmorPanel(CoreBase.Game.Dictionary.Armors[Data.Id], true);
    }
}
