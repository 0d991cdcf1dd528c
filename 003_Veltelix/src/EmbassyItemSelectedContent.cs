/*
 * Detail panel for one reinforcement read from Data under "reinforce". It shows a scroll holding
 * an info block and an army block, then a send-back button. Confirming the alert asks the server
 * to return the forces and navigates back. The panel also navigates back when a defence-change
 * event reports this reinforcement as removed from this city.
 */
using System;
using System.Collections.Generic;
using Data;
using static Language;
using UnityEngine;


/// <summary>
/// Класс панели детальной информации
/// </summary>
public class EmbassyItemSelectedContent : DynamicControl
{
	private Scroll _scroll;

	public EmbassyItemSelectedContent(): base(null)
	{
	}

	protected override void CreateControls()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		base.CreateControls();

		var bg = AddChild<BackgroundControl>(new BackgroundControl(14));

		bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20));

		_scroll = bg.AddChild<Scroll>();

		FillPanel();

		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");

        var sendBackButton = bg.AddChild(IoCSetup.Resolve<EmbassySendBackButton>());
        // The alert text uses the user's name captured when the panel is built. Yes runs SendBack,
        // and No simply calls PanelManager.Back.
        sendBackButton.Clicked += () => PanelManager.OpenAlertDialog(Message.Attention, string.Format(Message.YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack, reinforce.User.Name), SendBack, Common.Yes, PanelManager.Back, Common.Noo);

		bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));

		CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
	}

	private void SendBack()
	{
		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");
		// Sends the city id and the reinforcement key, then closes the panel at once without
		// waiting for a reply.
		CoreBase.Server.March.ReturnDefence(Data.CityId, reinforce.Key);
		PanelManager.Back();
	}

	public override void Clean()
	{
		CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
		base.Clean();
	}

	void DefenceChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		if(Data == null)
		{
			return;
		}
		
		if(Data.CityId != cityId)
		{
			return;
		}

		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");
		
		if(!list.Contains(reinforce.Key))
		{
			return;
		}

		// Only a removal closes the panel; updates to the same reinforcement leave it open.
		if(type == UpdateTypes.Remove)
		{
			PanelManager.Back();
		}
	}

	private void FillPanel()
	{
		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");

		ScrollAddChild(IoCSetup.Resolve<ReinforceInfoBlock>(reinforce));
		ScrollAddChild(new VBorderSpacingControl(8));

		ScrollAddChild(IoCSetup.Resolve<ReinforceArmyBlock>(reinforce));
		ScrollAddChild(new VBorderSpacingControl(20));
	}

	private void ScrollAddChild(DynamicControl control)
	{
		_scroll.AddChild(control);
	}
}
