/*
 * Panel that places the resolved VIP account content on a background between two spacers, 14 high
 * above and 11 below; subclasses can override either spacing hook.
 */
using UnityEngine;

public class VipAccountPanel : CaptionPanel
{
    private VipAccoutContent _vipAccoutContent;
    
    protected override void CreateControls()
    {
        base.CreateControls();
        
        Caption = Language.Vip_Dialog.Win_Name;
        
        var bg = AddChild(new BackgroundControl());
        
        AddBeforeScrollSpacing(bg);
        
        _vipAccoutContent = IoCSetup.Resolve<VipAccoutContent>();
        bg.AddChild(_vipAccoutContent);
        
        AddAfterScrollSpacing(bg);
    }

    protected virtual void AddBeforeScrollSpacing(DynamicControl bg)
    {
        bg.AddChild(new SpacingControl(height: 14));
    }

    protected virtual void AddAfterScrollSpacing(DynamicControl bg)
    {
        bg.AddChild(new SpacingControl(height: 11));
    }
}
