/*
 * Panel showing one reinforcement, whose options are read from the Data keys "reinforce",
 * "withTop", "showHero" and "isWonderPanel". With a hero it shows info and army blocks plus a
 * send-back button confirmed through an alert; without one it shows only the units block. It
 * subscribes to ReinforceChanged and closes with an alert when this reinforcement is removed,
 * unsubscribing in Clean. Virtual Add methods let subclasses change the layout.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class EmbassyReinforceDetailPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Embassy_Dialog.Connected_Win_Name;
        var reinforce = Data.Get<Data.ReinforceData>("reinforce");

        var bg = AddBackgroundControl();

        AddTopBorder(bg);

        if (Data.Get<bool>("withTop"))
        {
            AddTopBlock(bg, reinforce);
        }

        var scroll = bg.AddChild<Scroll>();

        AddScrollSpacing(scroll);

        if (!Data.Get<bool>("showHero"))
        {
            AddWithoutHeroBlocks(bg, scroll, reinforce);
        }
        else
        {
            var armyBlock = AddWithHeroBlocks(bg, scroll, reinforce);

            // In effect the button appears on every non-wonder panel, and on a wonder panel only
            // when the reinforcement is the user's own or the user is alliance leader.
            if ((!Data.Get<bool>("isWonderPanel")) || (Data.Get<bool>("isWonderPanel") && (reinforce.User.Id == CoreBase.Game.User.Id || CoreBase.Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.LEADER)))
            {
                var backButton = AddSendBackButton(bg, armyBlock);
                // Choosing Yes runs SendBack, and choosing No goes back through PanelManager.Back.
                backButton.Clicked += () => PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack, reinforce.User.Name), SendBack, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
            }
        }

        AddBottomSpacing(bg);

        CoreBase.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
    }

    protected virtual void AddTopBorder(DynamicControl bg)
    {
        bg.AddChild(new VBorderSpacingControl(17));
    }

    /// <summary>
    /// Empty by default, so "withTop" has an effect only in subclasses that override this.
    /// </summary>
    protected virtual void AddTopBlock(DynamicControl bg, Data.ReinforceData reinforce)
    { }

    protected virtual DynamicControl AddBackgroundControl()
    {
        return AddChild<BackgroundControl>(new BackgroundControl(16));
    }

    protected virtual void AddScrollSpacing(DynamicControl scroll)
    {
        scroll.AddChild(new SpacingControl(0, 5));
    }

    protected virtual DynamicControl AddWithHeroBlocks(DynamicControl bg, Scroll scroll, Data.ReinforceData reinforce)
    {
        scroll.AddChild<ReinforceInfoBlock>(IoCSetup.Resolve<ReinforceInfoBlock>(reinforce));
        scroll.AddChild(new SpacingControl(1, 8));

        var armyBlock = scroll.AddChild<ReinforceArmyBlock>(IoCSetup.Resolve<ReinforceArmyBlock>(reinforce));
        return armyBlock;
    }

    protected virtual void AddWithoutHeroBlocks(DynamicControl bg, Scroll scroll, Data.ReinforceData reinforce)
    {
        scroll.AddChild<ReinforceArmyUnitsBlock>(IoCSetup.Resolve<ReinforceArmyUnitsBlock>(reinforce));
    }

    /// <summary>
    /// The second argument receives the army block from AddWithHeroBlocks; the default placement
    /// ignores it.
    /// </summary>
    protected virtual EmbassySendBackButton AddSendBackButton(DynamicControl bg, DynamicControl scroll)
    {
        return bg.AddChild<EmbassySendBackButton>(IoCSetup.Resolve<EmbassySendBackButton>());
    }

    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        bg.AddChild(new VBottomBorderSpacingControl(12));
        bg.AddChild(new VBorderSpacingControl(11));
    }

    void SendBack()
    {
        var reinforce = Data.Get<Data.ReinforceData>("reinforce");

        if (Data.Get<bool>("isWonderPanel"))
        {
            // Without a world location the call falls back to a default Point and
            // LocationType.NONE.
            var location = Data.WorldLocation != null ? Data.WorldLocation.Data : null;
            var wonderPoint = location != null ? location.Point : new Point();
            var locationType = location != null ? location.Type : LocationType.NONE;

            // A leader removing another user's defender uses the separate alliance call; everyone
            // else, including a leader removing their own, uses RemoveWonderDefender.
            if (reinforce.User.Id != CoreBase.Game.User.Id && CoreBase.Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.LEADER)
            {
                CoreBase.Server.Alliance.RemoveOtherWonderDefender(reinforce.ReinforceId, wonderPoint, locationType);
            }
            else
            {
                CoreBase.Server.Alliance.RemoveWonderDefender(reinforce.ReinforceId, wonderPoint, locationType);
            }
        }
        else
        {
            CoreBase.Server.March.ReturnDefence(Data.CityId, reinforce.Key);
        }

        // SendBack is reached from the confirmation alert, so the first Back pops that alert and
        // the second pops this panel.
        PanelManager.Back();
        PanelManager.Back();
    }

    // REGION: clean

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
    }

    void ReinforceChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        // Only removals in this panel's city that include this reinforcement's key close the
        // panel.
        if (type != UpdateTypes.Remove)
            return;

        if (cityId != Data.CityId)
            return;

        var rd = Data.Get<Data.ReinforceData>("reinforce");
        if (!list.Contains(rd.Key))
            return;

        PanelManager.BackWithAlert();
    }
    // END REGION
}
