/*
 * Panel that shows the VIP bonuses content on a background, with virtual hooks that let subclasses
 * replace the background and the controls placed before and after the content. Going back clears
 * the isAnimation flag on a preceding VipAccountNewLevelDialog.
 */
using UnityEngine;

public class VipAccountInfoPanel : CaptionPanel
{
    private VipAccoutInfoContent _vipAccoutInfoContent;
    
    protected override void CreateControls()
    {
        base.CreateControls();
        
        Caption = Language.Vip_Bonuses_Screen.Win_Name;

        var bg = AddBackground();
        AddControlsBeforeMainContent(bg);
        
        _vipAccoutInfoContent = IoCSetup.Resolve<VipAccoutInfoContent>();
        bg.AddChild(_vipAccoutInfoContent);
        
        AddControlsAfterMainContent(bg);
    }

    protected virtual void AddControlsBeforeMainContent(DynamicControl bg)
    {
        bg.AddChild(new SpacingControl(height: 14));
    }

    protected virtual void AddControlsAfterMainContent(DynamicControl bg)
    {
        bg.AddChild(new SpacingControl(height: 14));
    }

    protected virtual DynamicControl AddBackground()
    {
        return AddChild(new BackgroundControl());
    }

    public override bool Back()
    {
        // Setting isAnimation to false on the previous dialog means its next AddContent passes
        // false to its content.
        var dynamicPanel = PanelManager.Instance.GetPrevPanel();
        
        if (dynamicPanel is VipAccountNewLevelDialog)
        {            
            dynamicPanel.Data.Set("isAnimation",false);
        }
        
        return base.Back();
    }
}
