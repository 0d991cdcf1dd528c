/*
 * Builds the alliance menu tab for a member. A scroll holds the alliance info block, the
 * description, a title and one AllianceMenuBlockControl per menu type. These blocks are kept in
 * _blocks by type, so manager events can update the counters on the help (6) and assault (8)
 * blocks. Selecting a block opens the matching panel or runs the matching action. The scroll
 * contents are rebuilt when an alliance member event names the current user first, which
 * re-applies the role check for block 9.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class MyAllianceTabControl : DynamicControl
{
	/// <summary>
	/// Protected so that subclasses' spacing hooks can add to it; the same scroll is reused across
	/// rebuilds.
	/// </summary>
	protected Scroll _scroll;

	private Dictionary<int, AllianceMenuBlockControl> _blocks;

	public MyAllianceTabControl() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		TopBorder();
		AddSpacing();
		CreateScroll();
		AddSpacing();

		Parent.Update();

		CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged += HelpRequestsChangedHandler;
		CoreBase.Game.AssaultManager.AssaultCountUpdate += AssaultCountUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;

		// Called once directly so the counters show current values before any event fires.
		HelpRequestsChangedHandler();
		AssaultCountUpdateHandler();
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddSpacing()
	{
		AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
	}

	protected virtual void AddScrollTopSpacing()
	{
		_scroll.AddChild<SpacingControl>(new SpacingControl(0, 16));
	}

	protected virtual void AddScrollSpacing()
	{
		_scroll.AddChild<SpacingControl>(new SpacingControl(0, 10));
	}

	protected virtual void AddScrollBlockSpacing()
	{
		_scroll.AddChild<SpacingControl>(new SpacingControl(0, 10));
	}

	protected virtual void AddMenuTitleBlock()
	{
		_scroll.AddChild<AllianceMenuTitleControl>();
	}

	protected virtual void AddDescriptionBlock()
	{
		_scroll.AddChild<AllianceDescriptionBlock>(IoCSetup.Resolve<AllianceDescriptionBlock>());
	}

	public override void Clean()
	{
		base.Clean();
		// Removes the three handlers added in CreateControls.
		CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged -= HelpRequestsChangedHandler;
		CoreBase.Game.AssaultManager.AssaultCountUpdate -= AssaultCountUpdateHandler;
		CoreBase.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberChangedHandler;
	}

	private void CreateScroll()
	{
		// On a rebuild the existing scroll stays in place and only its children are removed; the
		// first call creates the scroll.
		if (_childs.Contains(_scroll))
		{
			_scroll.CleanChilds();
		}
		else
		{
			_scroll = AddChild<Scroll>(new Scroll());
		}

		AddScrollTopSpacing();
		_scroll.AddChild<MyAllianceInfoBlockControl>(
			IoCSetup.Resolve<MyAllianceInfoBlockControl>());
		AddScrollSpacing();
		AddDescriptionBlock();
		AddMenuTitleBlock();
		AddScrollBlockSpacing();

		// Menu types in display order; the numbers match the cases in BlockSelectedHandler.
		var blocksType = new List<int>
		{
			0,
			1,
			7,
			2,
			3,
			4,
			9,
			6,
			8,
			10
		};

		// _blocks is recreated on each rebuild, so it holds only blocks in the current scroll, and
		// Selected is hooked on each new block.
		_blocks = new Dictionary<int, AllianceMenuBlockControl>();
		for (var i = 0; i < blocksType.Count; i++)
		{
			var blockType = blocksType[i];
			// Block 9 is added only for a Chief or Vice, so _blocks may lack key 9.
			if (blockType == 9 //Message to all
				&& CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Chief
				&& CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Vice)
			{
				continue;
			}

			var block = _scroll.AddChild<AllianceMenuBlockControl>(
					new AllianceMenuBlockControl(blockType, 0, 
					"AlliancePanel/AllianceMenuBlockControl"));
			_blocks.Add(blockType, block);
			block.Selected += BlockSelectedHandler;
		}

		Parent.Update();
	}

	private void AllianceMemberChangedHandler(Data.AllianceMemberEventData data)
	{
		// Only the first entry of the event list is compared with the current user.
		if (data.List[0].User.Id == CoreBase.Game.User.Id)
		{
			CreateScroll();
		}
	}

	private void BlockSelectedHandler(int type)
	{
		switch (type)
		{
			case 0: //Rules
				PanelManager.OpenAllianceRulesPanel();
				break;
			// City: when its status is Blocked, the GUI switches to the alliance city location
			// instead of opening the city panel.
			case 1: //City
			{
				//check status
				if (CoreBase.Game.User.AllianceCity.Status
					== AllianceCityStatus.Blocked)
				{
					CoreBase.GuiManager.ChangeLocation(GUILocationType.AllianceCity);
				}
				else
				{
					PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCityPanel>());
				}
				break;
			}
			case 2: //Wall
				var wallPanelData = new PanelData();
				wallPanelData.Set("alliance", CoreBase.Game.User.Alliance);
				PanelManager.Instance.OpenPanel(
					IoCSetup.ResolveType<AllianceWallPanel>(), 
					wallPanelData);
				break;
			case 3: //Info
				var panelData = new PanelData();
				panelData.Set("allianceId", CoreBase.Game.User.Alliance.Id);
				PanelManager.Instance.OpenPanel(
					IoCSetup.ResolveType<AllianceStatisticsPanel>(), 
					panelData);
				break;
			case 4:
				PanelManager.Instance.OpenPanel(
					IoCSetup.ResolveType<AllianceBattleMailPanel>());
				break;
			case 5:
				PanelManager.Instance.OpenPanel(typeof(AllianceGiftsPanel));
				break;
			case 6:
				var data = new PanelData();
				data.Set("allianceId", CoreBase.Game.User.Alliance.Id);
				PanelManager.Instance.OpenPanel(typeof(AllianceHelpPanel), data);
				break;
			case 7:
				var marketPanelData = new PanelData();
				marketPanelData.Set("allianceId", CoreBase.Game.User.Alliance.Id);
				PanelManager.Instance.OpenPanel(
					IoCSetup.ResolveType<AllianceMarketMainMenuPanel>(), 
					marketPanelData);
				break;
			case 8:
				// Assault info needs a military block building with a current level in the current
				// city. Otherwise an alert explains this, and its Close button plays a sound and
				// goes back.
				var militaryblock = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, CoreBase.Game.User.CurrentCityId);
				if (militaryblock == null || militaryblock.CurrentLevelBuilding == null)
				{					
					PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ForCreateOnslaughtOrJoinNeedWarBloc,
					() =>
					{
						SoundManager.Instance.PlaySoundByName("window_close", false);
						PanelManager.Back();
					}, Language.Common.Close);
				}
				else
				{
					PanelManager.OpenAssaultInfo();
				}
				break;
			case 9:
				PanelManager.Instance.OpenPanel(
					IoCSetup.ResolveType<AllianceMessageToAllPanel>());
				break;
			case 10:
				// If the current city has a phantom, a leave warning opens first; otherwise the
				// alliance is left immediately.
				if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
				{
					PanelManager.OpenAllianceLeaveWarning();
				}
				else
				{
					CoreBase.Game.AllianceManager.LeaveAlliance();
				}
				break;
		}
	}

	private void HelpRequestsChangedHandler()
	{
		// Type 6 is always added by CreateScroll, which runs before the events are subscribed.
		_blocks[6].UpdateCount(CoreBase.Game.User.AllianceHelpRequests.Count);
	}

	private void AssaultCountUpdateHandler()
	{
		if (_blocks.ContainsKey(8) && CoreBase.Game.User.AssaultCount != null)
		{
			_blocks[8].UpdateCount(CoreBase.Game.User.AssaultCount.JoinCount);
		}
	}
}
