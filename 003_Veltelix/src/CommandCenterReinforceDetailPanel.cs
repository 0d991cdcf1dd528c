/*
 * Builds the detail panel for one sent reinforcement, read from Data under the key "reinforce": a
 * scrolling info and army block, and a button that asks the march manager to return it. The
 * protected virtual hooks add the background, spacing and button, so subclasses can change the
 * layout while CreateControls keeps the order of steps. CreateControls subscribes to
 * ReinforceChanged and Clean unsubscribes. The handler closes the panel with an alert once that
 * reinforcement is removed from this city.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class CommandCenterReinforceDetailPanel : CaptionPanel
{
    public CommandCenterReinforceDetailPanel()
    {
    }

    protected virtual DynamicControl AddBackground()
    {
        var bg = AddChild<BackgroundControl>(new BackgroundControl(16));
        bg.AddChild<SpacingControl>(new SpacingControl(0, 17));
        return bg;
    }

    protected virtual void AddScrollSpacing(DynamicControl layout)
    {
        layout.AddChild<SpacingControl>(new SpacingControl(1, 8));
    }

    /// <summary>
    /// Empty by default; a subclass may add spacing below the army block here.
    /// </summary>
    protected virtual void AddScrollBottomSpacing(DynamicControl layout)
    {
    }

    protected virtual void AddBackgroundBottomBorder(DynamicControl bg)
    {
        bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
    }

    protected virtual Scroll AddScrollAndInfoBlock(DynamicControl bg, ReinforceData reinforceData)
    {
        var scroll = bg.AddChild<Scroll>();
        scroll.AddChild(IoCSetup.Resolve<ReinforceInfoBlock>(reinforceData));
        
        return scroll;
    }

    protected virtual ReinforceSendBackButton AddSendBackButton(DynamicControl bg, DynamicControl scroll)
    {
        return bg.AddChild<ReinforceSendBackButton>();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.CommandCenter_Dialog.SentReinforcements;

        var bg = AddBackground();
        
        // The button's return call and ReinforceChangedHandler both identify this reinforcement by
        // its Key.
        var reinforce = Data.Get<ReinforceData>("reinforce");
        
        var scroll = AddScrollAndInfoBlock(bg, reinforce);
        AddScrollSpacing(scroll);

        var ra = scroll.AddChild(IoCSetup.Resolve<ReinforceArmyBlock>(reinforce));
        AddScrollBottomSpacing(scroll);
        
        var buttonBlock = AddSendBackButton(bg, ra);
        buttonBlock.Clicked += () => MarchManager.ReturnReinforce(Data.CityId, reinforce.Key, null);
        
        AddBackgroundBottomBorder(bg);

        // Must be matched by the unsubscribe in Clean, or the manager keeps calling this handler
        // after the panel is cleaned.
        CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
    }


    public override void Clean()
    {
        base.Clean();
// ReSharper disable once DelegateSubtraction
        CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
    }


    private void ReinforceChangedHandler (UpdateTypes type, int cityId, List<string> list)
    {
        // Only a Remove event for this city whose key list includes the shown reinforcement closes
        // the panel; every other event returns early.
        if (type != UpdateTypes.Remove) return;
        if (cityId != Data.CityId) return;
        var uniqueKey = Data.Get<ReinforceData>("reinforce").Key;
        if(!list.Contains(uniqueKey)) return;
        PanelManager.BackWithAlert();
    }
}
