using System.Linq;
using System.Reflection;
using Assets.Scripts.NGUIScripts.Dynamic.Panels.DailyLoginBonusPanel;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The alliance, market, competition, task, quest and bonus jobs (34-46 of shared/analysis/jobs.md): each
	/// screen opened the way the program opens it in the started game, on data the test puts in as server messages.
	/// </summary>
	[Collection("PlayerLoop")]
	public class AllianceJobsTests
	{
		[Fact]
		public void Job34FoundingLeavingSearchingAndJoiningAClanWithTheServer()
		{
			TestGame.Start();
			LeaveAlliance();
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>());
			AlliancePanel panel = TestGame.Opened<AlliancePanel>();
			Assert.Equal(Language.Common.Alliance, panel.Caption);
			TabControl tabs = panel.GetChild<TabControl>();
			tabs.SetSelectedIndex(1, false);
			CreateAllianceMenuControl menu = panel.GetChilds<CreateAllianceMenuControl>(true).Single();
			CreateAllianceConfirmBlock confirm = panel.GetChilds<CreateAllianceConfirmBlock>(true).Single();

			// No name: the client refuses, and the server would too.
			menu.Tag = "DAN";
			confirm.CreateClick();
			TestGame.Opened<AlertDialog>();
			PanelManager.Back();
			TestGame.Opened<AlliancePanel>();
			menu.AllianceName = "Danes";
			menu.CheckNameClick();
			TestGame.RunFramesUntil(() => menu.NameFree);
			menu.AllianceName = "Jomsvikings";
			menu.CheckNameClick();
			TestGame.RunFramesUntil(() => !menu.NameFree);
			menu.AllianceName = "Danes";

			confirm.CreateClick();
			TestGame.RunFramesUntil(() => panel.Caption == "[DAN] Danes");
			Assert.Equal(AllianceMemberRoleType.Leader, CoreBase.Game.User.AllianceRole);
			// The leader sees the requests tab and the members: himself, of the leader's rank, who may pass the leadership.
			Assert.Equal(4, panel.GetChild<TabControl>().TabsCount);
			AllianceMemberItem own = panel.GetChilds<AllianceMemberItem>(true).Single();
			Assert.Equal(AllianceMemberItem.RankText(AllianceMemberRoleType.Leader), own.Rank);
			Assert.True(own.TransferPowerVisible && !own.ExpelVisible);

			// The crest item lists the dictionary's icons and coloured forms; the crest chosen is the clan's, and screens open after it.
			Ngui.gui.BottomPanel.ItemsClick();
			ItemShopPanel shop = TestGame.Opened<ItemShopPanel>();
			shop.GetChilds<TabButton>(true).Find(t => t.Text == Language.Common.Use).Click();
			shop.GetChilds<TabButton>(true).Find(t => t.Text == Language.Items_Store_Dialog.Tab_Bonus).Click();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand && shop.GetChilds<InventoryItem>(true).Exists(i => i.Item.Id == 39));
			shop.GetChilds<InventoryItem>(true).Find(i => i.Item.Id == 39).Use();
			AllianceCrestEditDialog crest = TestGame.Opened<AllianceCrestEditDialog>();
			AllianceCrestItem[] parts = crest.GetChilds<AllianceCrestItem>(true).ToArray();
			Assert.Equal(11, parts.Length);
			TestGame.RunFrames(2);
			parts[3].Click();
			TestGame.RunFrames(2);
			parts[7].Click();
			TestGame.RunFrames(2);
			crest.SaveClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Alliance.Gerb == "4_1_3");
			TestGame.Opened<ItemShopPanel>();
			PanelManager.Back();
			TestGame.Opened<AlliancePanel>();

			// The only member leaves, and the clan is gone.
			CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
			TestGame.RunFramesUntil(() => panel.Caption == Language.Common.Alliance);

			// Search the clans by name, as typing in the search input does, and join the open one.
			// The list asks for the clans of the player's language that are open to all.
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceSearchItemControlContainer>(true).Count == 1);
			AllianceSearchControl search = panel.GetChilds<AllianceSearchControl>(true).Single();
			Type(search, "varan");
			search.SearchClick();
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceSearchItemControlContainer>(true).Single().Alliance.Name == "Varangians");
			// Cleared, the input brings back the full list; the same name searched again asks the server anew.
			Type(search, "");
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceSearchItemControlContainer>(true).Count == 2);
			Type(search, "varan");
			search.SearchClick();
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceSearchItemControlContainer>(true).Select(c => c.Alliance.Name).SequenceEqual(new[] { "Varangians" }));
			// A request to the closed clan: the player's own row in the requests cancels it, and he joins no clan.
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			panel.GetChilds<AllianceSearchItemControl>(true).Single().SendRequestClick();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			panel.GetChild<TabControl>().SetSelectedIndex(2, false);
			AllianceUserRequestsControl inbox = panel.GetChilds<AllianceUserRequestsControl>(true)[0];
			TestGame.RunFramesUntil(() => inbox.GetChilds<WorldLocationTextBlock>(true).Count == 1);
			int lists = 0;
			ParameterHandler<AllianceRequestEventData> counted = _ => lists++;
			CoreBase.Server.Alliance.RequestsInfo += counted;
			inbox.GetChilds<WorldLocationTextBlock>(true).Single().Click();
			TestGame.RunFramesUntil(() => inbox.GetChilds<WorldLocationTextBlock>(true).Count == 0 && !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.Alliance.RequestsInfo -= counted;
			// The list is asked for once, whichever of the requests' tabs hear that the request went.
			Assert.Equal(1, lists);
			Assert.False(CoreBase.Game.User.HasAlliance());
			panel.GetChild<TabControl>().SetSelectedIndex(0, false);
			Type(search, "joms");
			search.SearchClick();
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceSearchItemControlContainer>(true).Single().Alliance.Name == "Jomsvikings");
			AllianceSearchItemControlContainer found = panel.GetChilds<AllianceSearchItemControlContainer>(true).Single();
			found.Enable();
			// The request is sent without waiting, so it goes once the search's answer is in.
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			found.GetChilds<AllianceSearchItemControl>(true).Single().SendRequestClick();
			TestGame.RunFramesUntil(() => panel.Caption == "[JOM] Jomsvikings");
			Assert.Equal(new[] { "Lagertha", CoreBase.Game.User.Name }.OrderBy(n => n), CoreBase.Game.User.AllianceMembers.List.Select(m => m.User.Name).OrderBy(n => n));
			Assert.Equal("Lagertha", DataHelper.GetUserName(CoreBase.Game.User.Alliance.Leader));
			LeaveAlliance();
		}

		[Fact]
		public void Job34TheLeaderRanksExpelsAndPassesTheLeadershipAndSeesTheClansStatistics()
		{
			TestGame.Start();
			try
			{
				// The player, past the tutorial, leads the Jomsvikings; Lagertha and Ivar are of its rank 1.
				void LogInAsLeader()
				{
					TestGame.LogInTo(state => state
						.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 }, { \"qid\": 974 } ]")
						.Replace("\"t\": \"JOM\", \"rid\": 1", "\"t\": \"JOM\", \"rid\": 5")
						.Replace("\"aid\": 8, \"n\": \"Varangians\", \"t\": \"VAR\", \"rid\": 1", "\"aid\": 7, \"n\": \"Jomsvikings\", \"t\": \"JOM\", \"rid\": 5")
						.Replace("\"aln\": { \"aid\": 0 }", "\"aln\": { \"aid\": 7, \"n\": \"Jomsvikings\", \"t\": \"JOM\", \"rid\": 1 }"));
					TestGame.Opened<TermsOfUseDialog>().AcceptClick();
					TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceMembers.List.Count == 3 && CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader);
				}
				LogInAsLeader();
				int lists = 0;
				ParameterHandler<AllianceRequestEventData> counted = _ => lists++;
				CoreBase.Server.Alliance.RequestsInfo += counted;
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>());
				AlliancePanel panel = TestGame.Opened<AlliancePanel>();
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				CoreBase.Server.Alliance.RequestsInfo -= counted;
				// The clan's requests are asked for once, for both of the requests' tabs.
				Assert.Equal(1, lists);
				panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Alliance_PlayerIn_Dialog.Tab_ClanMembers).Click();
				AllianceMemberItem Row(string name) => panel.GetChilds<AllianceMemberItem>(true).SingleOrDefault(r => r.Name == name);
				Assert.Equal(CoreBase.Game.User.Name, panel.GetChilds<AllianceMemberItem>(true)[0].Name);
				Assert.True(Row("Lagertha").ChangeRankVisible && Row("Lagertha").ExpelVisible && !Row("Lagertha").TransferPowerVisible);

				// Lagertha becomes rank 4.
				Row("Lagertha").ChangeRankClick();
				AllianceChangeRankDialog ranks = TestGame.Opened<AllianceChangeRankDialog>();
				ranks.GetChilds<CommonButton>(true).Single(b => b.Text == AllianceMemberItem.RankText(AllianceMemberRoleType.Rang4)).Click();
				TestGame.RunFramesUntil(() => Row("Lagertha")?.Rank == AllianceMemberItem.RankText(AllianceMemberRoleType.Rang4));

				// Ivar is expelled through the expel dialog.
				Row("Ivar").ExpelClick();
				var expel = TestGame.Opened<Assets.Scripts.NGUIScripts.Dynamic.Panels.AlliancePanel.Tabs.Controls.AllianceExpelUserDialog>()
					.GetChilds<Assets.Scripts.NGUIScripts.Dynamic.Panels.AlliancePanel.Tabs.Controls.AllianceExpelUserDialogContent>(true).Single();
				// His comment goes with him, a brace of it as typed.
				expel.MessageInput = "Oathbreaker {sworn} of {0}";
				Assert.Contains("> [{\"e\":\"act.afa\",\"m\":\"Oathbreaker {sworn} of Jomsvikings\",\"uid\":3}]", TestGame.Logged(expel.YesClick, "> [{\"e\":\"act.afa\""));
				TestGame.RunFramesUntil(() => Row("Ivar") == null && CoreBase.Game.User.AllianceMembers.List.Count == 2);

				// The leader's own row passes the leadership to Lagertha; he is her rank 4 and manages her no more.
				Row(CoreBase.Game.User.Name).TransferPowerClick();
				TestGame.Opened<AllianceGiveLeadershipPanel>().GetChilds<AllianceGiveLeadershipItem>(true).Single().Select();
				TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Rang4 && Row("Lagertha")?.Rank == AllianceMemberItem.RankText(AllianceMemberRoleType.Leader));
				Assert.False(Row("Lagertha").ExpelVisible || Row(CoreBase.Game.User.Name).TransferPowerVisible);

				// The clan's statistics show its counters.
				panel.GetChilds<TabButton>(true)[0].Click();
				panel.GetChilds<AllianceMenuBlockControl>(true).Single(b => b.Type == 3).Select();
				AllianceStatisticsPanel statistics = TestGame.Opened<AllianceStatisticsPanel>();
				TestGame.RunFramesUntil(() => statistics.GetChilds<StatsMainBlockItem>(true).Count == 4);
				Assert.Equal("12", statistics.GetChilds<StatsMainBlockItem>(true).Single(i => i.Name == (string)Language.Alliance_PlayerIn_Statistics_Screen.AllianceStatistics[(int)AllianceStatisticsType.Battles]).Value);

				// Quitting, the leader of a clan with members passes the leadership (to Lagertha), then leaves.
				LogInAsLeader();
				PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>());
				TestGame.Opened<AlliancePanel>().GetChilds<AllianceMenuBlockControl>(true).Single(b => b.Type == 10).Select();
				TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
				TestGame.Opened<AllianceGiveLeadershipPanel>().GetChilds<AllianceGiveLeadershipItem>(true).Single(i => i.Name == "Lagertha").Select();
				TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
				TestGame.RunFramesUntil(() => !CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
			}
			finally
			{
				TestGame.Start();
			}
		}

		[Fact]
		public void Job35WallMessagesAndTheChiefsMessageToAll()
		{
			MyAllianceMenu(2);
			AllianceWallPanel panel = TestGame.Opened<AllianceWallPanel>();
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceWallMessageControl>(true).Any(m => m.TextProperty.GetValue() == "Skål, brothers!"));
			panel.GetChilds<AllianceWallInteractiveBlockControl>(true).Single().WriteMessageClick();
			AllianceWallWriteMessageDialogContent write = TestGame.Opened<AllianceWallWriteMessageDialog>().GetChilds<AllianceWallWriteMessageDialogContent>(true).Single();
			write.MessageInput = "Ready to sail";
			write.SendButtonClick();
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceWallMessageControl>(true).Any(m => m.TextProperty.GetValue() == "Ready to sail"));
			TestGame.CloseAll();
			LeaveAlliance();

			// Only the chief has the message to all; it reaches every member's mail box.
			FoundAlliance("Geats", "GEA");
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>());
			TestGame.Opened<AlliancePanel>().GetChilds<AllianceMenuBlockControl>(true).Single(b => b.Type == 9).Select();
			AllianceMessageToAllPanel message = TestGame.Opened<AllianceMessageToAllPanel>();
			string received = null;
			ParameterHandler<MailReportEventData> mailAdded = mail => received = mail.List.Single().Message;
			CoreBase.Server.Mail.MailAdd += mailAdded;
			message.Title = "Muster";
			message.Text = "All ships at dawn";
			message.SendClick();
			TestGame.RunFramesUntil(() => received != null);
			CoreBase.Server.Mail.MailAdd -= mailAdded;
			Assert.Equal("All ships at dawn", received);
			TestGame.CloseAll();
			LeaveAlliance();
		}

		[Fact]
		public void Job36HelpingTheClansmensRequests()
		{
			MyAllianceMenu(6);
			AllianceHelpPanel panel = TestGame.Opened<AllianceHelpPanel>();
			Assert.Equal(Language.Alliance_PlayerIn_HelpClan_Screen.Win_Name, panel.Caption);
			AllianceHelpRequestsTab requests = panel.GetChild<TabControl>().GetChilds<AllianceHelpRequestsTab>(true).Single();
			// Lagertha asks for help with her wall's level 5.
			Assert.Equal("Lagertha: " + DataHelper.GetBuildingName(11) + " 5", requests.GetChilds<SimpleTextBlock>(true).Single().Text);
			requests.HelpAllClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceHelpRequests.Count == 0 && CoreBase.Game.User.HelpPointsData != null);
			Assert.Equal(1, CoreBase.Game.User.HelpPointsData.Points);
			Assert.Empty(requests.GetChilds<SimpleTextBlock>(true));
			TestGame.CloseAll();

			// The player asks the clan to speed up a research under way.
			string[] running = CoreBase.Game.User.ResearchQueue.Keys.ToArray();
			CoreBase.Server.Research.Upgrade((ResearchType)1, ObtainType.ByRes);
			TestGame.RunFramesUntil(() => CoreBase.Game.User.ResearchQueue.Count > running.Length && !Server.BasePlugin.IsWaitCommand);
			string research = CoreBase.Game.User.ResearchQueue.Keys.Except(running).Single();
			MyAllianceMenu(6);
			foreach (MyHelpRequestItem mine in TestGame.Opened<AllianceHelpPanel>().GetChilds<MyHelpRequestItem>(true))
			{
				mine.HelpClick();
			}
			TestGame.RunFramesUntil(() => CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Research, research));
			TestGame.CloseAll();
			CoreBase.Server.Research.Cancel(research);
			TestGame.RunFramesUntil(() => !CoreBase.Game.User.ResearchQueue.ContainsKey(research) && !Server.BasePlugin.IsWaitCommand);
			LeaveAlliance();
		}

		[Fact]
		public void Job37ClanStoreListsItsItemsAndTheClanProcuresMore()
		{
			MyAllianceMenu(7);
			AllianceMarketMainMenuPanel panel = TestGame.Opened<AllianceMarketMainMenuPanel>();
			Assert.Equal(Language.ClanStore_Dialog.ClanStore, panel.Caption);
			AllianceMarketContent store = panel.GetChilds<AllianceMarketContent>(true).Single();
			// The clan's store holds three speed-ups.
			Assert.False(store.GetChilds<AllianceMarketEmptyBlock>(true).Single().Visible);
			// The item's row is built once it is scrolled into view.
			ListBox list = store.GetChild<ListBox>();
			list.ShowItem(list.GetChildsCount<DynamicControl>() - 1);
			TestGame.RunFrames(2);
			AllianceMarketItem item = store.GetChilds<AllianceMarketItem>(true).Single();
			long count = CoreBase.Game.User.AllianceMarketItems[1].Count;

			// Two more are procured for valour points, at the server's price of 10 each.
			long valour = CoreBase.Game.User.ValourPoints;
			item.Order();
			AllianceMarketOrderBlock order = TestGame.Opened<AllianceMarketOrderPanel>().GetChilds<AllianceMarketOrderBlock>(true).Single();
			order.Slider.SelectedCountTextProperty.SetValue("2");
			order.Order();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceMarketItems[1].Count == count + 2);
			Assert.Equal(valour - 20, CoreBase.Game.User.ValourPoints);
			// The catalogue's valour bar follows.
			string Bound(DynamicControl control, string path) => ((EZData.Property<string>)control.Resolve(path)).GetValue();
			DynamicControl valourBar = panel.GetChilds<DynamicControl>(true).Single(c => c.GetType().Name == "AllianceMarketTopBarBlock" && Bound(c, "LoyaltyLabel") == Language.Common.PointsOfValour);
			Assert.Equal((valour - 20).ToString(), Bound(valourBar, "LoyaltyCount"));
			LeaveAlliance();
		}

		[Fact]
		public void Job37ClanStorehouseListsWhatWasSentToIt()
		{
			TestGame.Start();
			// The Jomsvikings' city has its storehouse, and two shipments were sent to it.
			JoinAlliance();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceCity.ResourceHistoryCount == 2);
			// As the research page's "not enough resources" answer opens it.
			PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(AllianceBuildingType.ClanStorage), 1);
			var history = (AllianceCityStoreHistoryContent)TestGame.Opened<AllianceCityBuildingPanel>().GetTabByIndex(1);
			TestGame.RunFramesUntil(() => history.GetChilds<AllianceCityStoreHistoryItem>(true).Count == 2);
			Assert.Equal(new[] { "Lagertha: WoodExt 500", "Ivar: StoneExt 300, MetalExt 200" }, history.GetChilds<AllianceCityStoreHistoryItem>(true).Select(i => i.Text));
			// Every entry is shown, so the list asks for no more.
			Assert.Empty(history.GetChilds<LoadMoreControl>(true));
			TestGame.CloseAll();
			LeaveAlliance();
		}

		[Fact]
		public void Job38ClanCityIsEnteredOrFoundedByTheLeader()
		{
			// The Jomsvikings' city stands.
			MyAllianceMenu(1);
			AllianceCityPanel panel = TestGame.Opened<AllianceCityPanel>();
			Assert.Equal("Trelleborg", panel.Caption);
			panel.GoToCityClick();
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.AllianceCity && !ViewSwitcher.Instance.IsSwitching);
			// The clan city view stands, with its buildings around the center.
			Assert.Same(AllianceCityView.Instance, ViewSwitcher.Instance.CurrentView);
			Assert.NotNull(AllianceCityView.Instance.GetBuildingViewByKey("center"));
			Assert.NotNull(AllianceCityView.Instance.GetBuildingViewByKey("college"));
			// A member is not offered the city's rename or destruction in its centre's profile.
			AllianceCityView.Instance.GetBuildingViewByKey("center").OnClick();
			Assert.Empty(TestGame.Opened<AllianceCityBuildingPanel>().GetTabByIndex(1).GetChilds<WorldLocationTextBlock>(true));
			TestGame.CloseAll();
			CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && !ViewSwitcher.Instance.IsSwitching);
			TestGame.CloseAll();
			LeaveAlliance();

			// A new clan has none; its leader goes to the map and founds it on an empty place there.
			FoundAlliance("Norns", "NOR");
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>());
			TestGame.Opened<AlliancePanel>().GetChilds<AllianceMenuBlockControl>(true).Single(b => b.Type == 1).Select();
			panel = TestGame.Opened<AllianceCityPanel>();
			Assert.Equal(AllianceCity.DefaultCityName, panel.Caption);
			panel.GoToCityClick();
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.World && !ViewSwitcher.Instance.IsSwitching);
			TestGame.CloseAll();
			// A touch on an empty place of the map: its cell keeps itself hidden until touched.
			KingdomLocation place = null;
			TestGame.RunFramesUntil(() => (place = KingdomView_v2.Instance.GetComponentsInChildren<KingdomLocation>(true).SingleOrDefault(l => l.name == "Location122_76")) != null);
			Assert.False(place.gameObject.activeSelf);
			place.OnClick();
			WorldLocationDialog dialog = TestGame.Opened<WorldLocationDialog>();
			dialog.GetChilds<AllianceCityLocationBuildBlock>(true).Single().BuildClick();
			AllianceCityBuildConditionsDialog conditions = TestGame.Opened<AllianceCityBuildConditionsDialog>();
			conditions.GetChilds<AllianceCityBuildingFooterBlock>(true).Single().BuildClick();
			TestGame.Opened<DoubleTextedAlertDialog>().YesClick();
			TestGame.RunFramesUntil(() => DataHelper.HasAllianceCity());
			Assert.Equal(new Point(122, 76, 1), CoreBase.Game.User.AllianceCity.Data.Point);
			// The founding closes the place's dialog.
			Assert.Equal(0, PanelManager.Instance.GetPanelsCount());
			TestGame.CloseAll();
			// It is built for the dictionary's time, then stands with its buildings.
			Assert.Equal(AllianceCityStatus.Building, CoreBase.Game.User.AllianceCity.Status);
			Assert.True(CoreBase.Game.User.AllianceCity.Data.RemainingTime > 0);
			TestGame.RunFramesUntil(() => DataHelper.GetBuildingByType(AllianceBuildingType.Center) != null);
			Assert.Equal(AllianceCityStatus.Constructed, CoreBase.Game.User.AllianceCity.Status);
			// Its wall comes to the map: the ring of its center's grace radius (ten cells) on the square grid, here its
			// right side, beside the left side of the Jomsvikings' wall, sent at login.
			KingdomView_v2.ShowLocation(new Point(126, 88, 1));
			Assert.Equal(new[] { WallFlags.Right }, WallPieces(126, 90));
			Assert.Equal(new[] { WallFlags.Left }, WallPieces(125, 80));
			// Its cannon is built on the free plot of the city, from the plot's shop, for its level's 300 wood from the
			// clan city's stores and its ten minutes, which two speed-ups of the clan store take off (two more are for the centre).
			CoreBase.Server.Alliance.AllianceItemOrder(96, 4);
			TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceMarketItems.ContainsKey(96) && CoreBase.Game.User.AllianceMarketItems[96].Count == 4);
			CoreBase.GuiManager.ChangeLocation(GUILocationType.AllianceCity);
			TestGame.RunFramesUntil(() => AllianceCityView.Instance.Active && !ViewSwitcher.Instance.IsSwitching);
			CellView plot = null;
			TestGame.RunFramesUntil(() => (plot = AllianceCityView.Instance.GetComponentsInChildren<CellView>(true).SingleOrDefault(c => c.PlacementId == 4)) != null);
			plot.OnClick();
			TestGame.Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true).Single().Click();
			TestGame.Opened<BuildingPanel>().GetChilds<AllianceCityImproveButtonsBlock>(true).Single().ImproveClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceCity.ConstructionsQueue.Count == 1 && CoreBase.Game.User.AllianceCity.Resources[ResourceType.Wood].Value == 700);
			Assert.Equal(0, DataHelper.GetBuildingByType(AllianceBuildingType.Cannon).Level);
			Assert.InRange(CoreBase.Game.User.AllianceCity.ConstructionsQueue.Values.Single().RemainingTime, 590, 600);
			TestGame.CloseAll();
			AllianceCityView.Instance.GetBuildingViewByKey(DataHelper.GetBuildingByType(AllianceBuildingType.Cannon).Key).OnClick();
			AllianceCityBuildingPanel cannon = TestGame.Opened<AllianceCityBuildingPanel>();
			SpeedUp(cannon);
			TestGame.RunFramesUntil(() => DataHelper.GetBuildingByType(AllianceBuildingType.Cannon)?.Level == 1);
			// Its open panel follows: the next level's 500.
			Assert.Equal("500", cannon.GetTabByIndex(0).GetChilds<PriceSlot>(true).Single().Value);
			TestGame.CloseAll();
			// Ivar's city lies in its range: the city's dialog offers the shot, which the server tells.
			var ivar = new Point(117, 75, 1);
			CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
			TestGame.RunFramesUntil(() => !ViewSwitcher.Instance.IsSwitching && !Server.BasePlugin.IsWaitCommand);
			CoreBase.Game.KingdomManager.RequestKingdomSectorsFromServer(new System.Collections.Generic.List<Point> { new Point(ivar.X / 4, ivar.Y / 8, 1), new Point(126 / 4, 84 / 8, 1) });
			TestGame.RunFramesUntil(() => DataHelper.GetLocationData(ivar)?.Data?.User != null);
			CoreBase.Game.KingdomManager.LocationClicked(ivar);
			WorldEnemyUserButtonBlock buttons = TestGame.Opened<WorldLocationDialog>().GetChilds<WorldEnemyUserButtonBlock>(true).Single();
			Assert.True(buttons.MoveButtonVisible);
			UserData shot = null;
			ParameterHandler<UserData> told = user => shot = user;
			CoreBase.Server.Kingdom.ClanShotSuccessEvent += told;
			buttons.MoveClick();
			TestGame.Opened<AllianceCityCannonDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
			TestGame.RunFramesUntil(() => shot != null);
			CoreBase.Server.Kingdom.ClanShotSuccessEvent -= told;
			Assert.Equal("Ivar", shot.Name);
			TestGame.CloseAll();
			// Lagertha's city, within the centre's reach but out of the cannon's: the move is refused by a plain alert.
			CoreBase.Game.KingdomManager.LocationClicked(new Point(126, 84, 1));
			TestGame.Opened<WorldLocationDialog>().GetChilds<WorldEnemyUserButtonBlock>(true).Single().MoveClick();
			Assert.IsType<AlertDialog>(TestGame.Opened<AlertDialog>());
			TestGame.CloseAll();
			// The leader renames it in the centre's profile, with the clan city's rename item bought, and the profile shows the new name.
			CoreBase.Server.Item.BuyItem(68);
			TestGame.RunFramesUntil(() => DataHelper.GetUserItemCount(68) == 1 && !Server.BasePlugin.IsWaitCommand);
			PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(AllianceBuildingType.Center), 1);
			AllianceCityBuildingPanel center = TestGame.Opened<AllianceCityBuildingPanel>();
			DynamicControl profile = center.GetTabByIndex(1);
			profile.GetChilds<WorldLocationTextBlock>(true)[0].Click();
			ChangeAllianceCityNamePanel rename = TestGame.Opened<ChangeAllianceCityNamePanel>();
			rename.Name = "Uppsala";
			Assert.Contains("> [{\"e\":\"act.rnc\",\"n\":\"Uppsala\",\"m\":false}]", TestGame.Logged(rename.ApplyClick, "> [{\"e\":\"act.rnc\""));
			TestGame.RunFramesUntil(() => profile.GetChilds<SimpleTextBlock>(true)[0].Text == "Uppsala" && !Server.BasePlugin.IsWaitCommand);
			// The centre's next level runs for its ten minutes and takes its 500 from the clan city's stores, the wood it shows.
			PriceSlot price = center.GetTabByIndex(0).GetChilds<PriceSlot>(true).Single();
			Assert.Equal(("icon_resource_lumber", true), (price.IconName, price.IsEnough));
			Assert.Equal(Language.Common.Improve, center.GetTabByIndex(0).GetChilds<AllianceCityImproveButtonsBlock>(true).Single().ImproveButtonText);
			Assert.Equal(Language.ClanCity.UpgradeTime, center.GetTabByIndex(0).GetChilds<AllianceCityImproveButtonsBlock>(true).Single().ImproveTimeDescription);
			Assert.Contains("\",\"oid\":" + (int)ObtainType.ImproveFinish + "}]", TestGame.Logged(center.GetTabByIndex(0).GetChilds<AllianceCityImproveButtonsBlock>(true).Single().ImproveClick, "> [{\"e\":\"act.abu\""));
			TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceCity.ConstructionsQueue.Count == 1 && CoreBase.Game.User.AllianceCity.Resources[ResourceType.Wood].Value == 200);
			// The HUD's clan stores show what is left.
			Assert.Equal(("[92907B]200[-]", "[92907B]1K[-]"), (Ngui.gui.AllianceResourcesPanel.Wood, Ngui.gui.AllianceResourcesPanel.Stone));
			Assert.InRange(CoreBase.Game.User.AllianceCity.ConstructionsQueue.Values.Single().RemainingTime, 590, 600);
			Assert.Equal(1, DataHelper.GetBuildingByType(AllianceBuildingType.Center).Level);
			// Sped up, its level ends: the open panel offers no more (its top level) and shows that level's bonuses.
			SpeedUp(center);
			TestGame.RunFramesUntil(() => DataHelper.GetBuildingByType(AllianceBuildingType.Center).Level == 2);
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel == center);
			Assert.False(center.GetTabByIndex(0).GetChilds<AllianceCityBuildingImproveBlock>(true).Single().Visible);
			Assert.Equal(Language.Common.Bonuses, center.GetTabByIndex(0).GetChilds<BuildingBonusBlock>(true).Single().Caption);
			// Its clan power is listed once, with that level's 5%.
			Assert.Equal("[FFE49C]5%[-]", center.GetTabByIndex(0).GetChilds<BuildingBonusItem>(true).Single(b => b.BonusText == Language.ClanCity.ClanPower).CurrentBonusValue);
			TestGame.CloseAll();
			// Its wall grows to the grace radius of twelve: the old ring's cell is left empty.
			KingdomView_v2.ShowLocation(new Point(126, 88, 1));
			TestGame.RunFramesUntil(() => WallPieces(127, 91).Length == 1);
			Assert.Equal(new[] { WallFlags.Right }, WallPieces(127, 91));
			Assert.Empty(WallPieces(126, 90));
			// The cannon's next level, 500 wood, reads short of the 200 left.
			PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(AllianceBuildingType.Cannon), 0);
			price = TestGame.Opened<AllianceCityBuildingPanel>().GetTabByIndex(0).GetChilds<PriceSlot>(true).Single();
			Assert.Equal(("500", false), (price.Value, price.IsEnough));
			TestGame.CloseAll();
			CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && !ViewSwitcher.Instance.IsSwitching);
			// Destroyed from its centre's profile, its wall leaves the map; the Jomsvikings' stays.
			PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(AllianceBuildingType.Center), 1);
			TestGame.Opened<AllianceCityBuildingPanel>().GetTabByIndex(1).GetChilds<WorldLocationTextBlock>(true)[1].Click();
			TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
			TestGame.RunFramesUntil(() => !DataHelper.HasAllianceCity());
			TestGame.CloseAll();
			KingdomView_v2.ShowLocation(new Point(126, 88, 1));
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.World && !ViewSwitcher.Instance.IsSwitching);
			Assert.Empty(WallPieces(127, 91));
			Assert.Equal(new[] { WallFlags.Left }, WallPieces(125, 80));
			CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && !ViewSwitcher.Instance.IsSwitching);
			LeaveAlliance();
		}

		/// <summary>A clan building's next level, sped up from its open panel by two speed-ups of the clan store.</summary>
		private static void SpeedUp(AllianceCityBuildingPanel panel)
		{
			panel.GetTabByIndex(0).GetChilds<AllianceCityBuildingProgressBlock>(true).Single().BoostClick();
			for (int i = 0; i < 2; i++)
			{
				TestGame.Opened<AllianceCityBuildingSpeedupPanel>().GetChilds<ResourceItem>(true).Last().BuyAndUse();
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			}
		}

		/// <summary>The pieces of the clans' walls the map's cell shows.</summary>
		private static WallFlags[] WallPieces(int x, int y)
		{
			return KingdomView_v2.Instance.GetComponentsInChildren<KingdomLocation>(true).Single(l => l.name == "Location" + x + "_" + y)
				.GetComponentsInChildren<AllianceCityWall>(true).Select(w => w.WallFlags).ToArray();
		}

		[Fact]
		public void Job39TheLeaderResearchesInTheClanCollege()
		{
			TestGame.Start();
			FoundAlliance("Volvas", "VOL");
			// No clan city, so no college, and nothing opens.
			PanelManager.OpenResearches(AllianceResearchType.None);
			TestGame.RunFrames(3);
			Assert.Equal(0, PanelManager.Instance.GetPanelsCount());

			// A new clan city stands with its college; the leader enters it and taps the college.
			CoreBase.Server.AllianceCity.BuildAllianceCity(CoreBase.Game.User.CurrentCity.Point);
			TestGame.RunFramesUntil(() => DataHelper.GetBuildingByType(AllianceBuildingType.College) != null);
			CoreBase.GuiManager.ChangeLocation(GUILocationType.AllianceCity);
			TestGame.RunFramesUntil(() => AllianceCityView.Instance.Active && !ViewSwitcher.Instance.IsSwitching);
			AllianceCityView.Instance.GetBuildingViewByKey("college").OnClick();
			AllianceResearchContent content = (AllianceResearchContent)TestGame.Opened<AllianceCityBuildingPanel>().GetTabByIndex(1);
			AllianceResearchTreeContent[] trees = content.GetChilds<AllianceResearchTreeContent>(true).ToArray();
			Assert.Equal(new[] { ResearchClass.Economy, ResearchClass.Combat }, trees.Select(t => t.ResearchClass));
			trees[1].GetChilds<ResearchTreeItem<AllianceResearchType>>(true).Single().Select(AllianceResearchType.DamageMelee);
			ResearchItemContent page = content.GetChilds<ResearchItemContent>(true).Single();
			Assert.Equal(AllianceResearchType.DamageMelee, page.AllianceResearchType);
			// The first level's time, with no clan bonus to shorten it.
			AllianceCityImproveButtonsBlock improve = page.GetChilds<AllianceCityImproveButtonsBlock>(true).Single();
			Assert.Equal(Helper.SecondsToString(600, " "), improve.ImproveTime);
			// Its price is the dictionary's food, 100, which the stand-in takes from the clan city's stores.
			PriceSlot price = page.GetChilds<PriceSlot>(true).Single();
			Assert.Equal(("icon_resource_food", "100"), (price.IconName, price.Value));
			// The leader may learn: the button shows, not the chief's warning.
			Assert.True(improve.HasPermissions);
			improve.ImproveClick();
			// The research runs for its time: its progress shows on the page.
			AllianceCityResearchProgressBlock progress = page.GetChilds<AllianceCityResearchProgressBlock>(true).Single();
			TestGame.RunFramesUntil(() => progress.Visible && CoreBase.Game.User.AllianceCity.Resources[ResourceType.Food].Value == 900);
			// With no clan speed-up in the store, its panel offers the gold purchase, marked suitable.
			progress.BoostClick();
			ResourceItem gold = TestGame.Opened<AllianceResearchSpeedupPanel>().GetChilds<ResourceItem>(true).Last();
			Assert.True(gold.Item.IsBuyableOnlyForGold && gold.SuitableMarkVisible);
			PanelManager.Back();
			// A speed-up of the clan store, bought for loyalty points, takes five minutes off it.
			CoreBase.Server.Alliance.AllianceItemOrder(96, 1);
			TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceMarketItems.ContainsKey(96) && CoreBase.Game.User.AllianceMarketItems[96].Count == 1);
			progress.BoostClick();
			// The store's row (a pooled row of the shared game may stand for it) is the last.
			ResourceItem speedup = TestGame.Opened<AllianceResearchSpeedupPanel>().GetChilds<ResourceItem>(true).Last();
			speedup.BuyAndUse();
			TestGame.RunFramesUntil(() => AllianceResearchManager.FindExplorationQueueByType(AllianceResearchType.DamageMelee).RemainingTime < 301 && !Server.BasePlugin.IsWaitCommand);
			PanelManager.Back();
			// Cancelled, it leaves the queue unlearned.
			progress.CancelClick();
			TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
			TestGame.RunFramesUntil(() => AllianceResearchManager.FindExplorationQueueByType(AllianceResearchType.DamageMelee) == null);
			Assert.False(CoreBase.Game.User.AllianceCity.Researches.ContainsKey(AllianceResearchType.DamageMelee));
			Assert.True(content.Back());
			Assert.Empty(content.GetChilds<ResearchItemContent>(true));
			TestGame.CloseAll();
			CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && !ViewSwitcher.Instance.IsSwitching);
			LeaveAlliance();
		}

		[Fact]
		public void Job40SendResourcesNamesTheClansman()
		{
			TestGame.Start();
			JoinAlliance();
			CityData city = CoreBase.Game.User.CurrentCity;
			double wood = 0;
			// A tap on her city on the map, looked at and loaded, and its Help button.
			void HelpOnLagerthasCity()
			{
				var point = new Point(126, 84, 1);
				CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
				TestGame.RunFramesUntil(() => !ViewSwitcher.Instance.IsSwitching);
				KingdomView_v2.ShowLocation(point);
				// The map asks for the sectors it looks at, but not again within half a minute: her sector (4 by 8 cells) is asked anew.
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				CoreBase.Game.KingdomManager.RequestKingdomSectorsFromServer(new System.Collections.Generic.List<Point> { new Point(point.X / 4, point.Y / 8, 1) });
				TestGame.RunFramesUntil(() => DataHelper.GetLocationData(point)?.Data?.User != null);
				CoreBase.Game.KingdomManager.LocationClicked(point);
				WorldLocationDialog dialog = TestGame.Opened<WorldLocationDialog>();
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				dialog.GetChilds<WorldEnemyUserButtonBlock>(true)[0].RightClick();
			}

			try
			{
				// Help on a clansman's city needs a market: without one, an alert names it.
				if (DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Market) == null)
				{
					HelpOnLagerthasCity();
					Assert.Equal(string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, DataHelper.GetBuildingName(12)),
						TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true)[0].Text);
					WorldJobsTests.BackToTheCity();
					// Its plot's shop builds one, and the free speed-up completes it.
					PanelManager.OpenPlacementPanel(1, 12);
					TestGame.Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true)
						.Single(item => item.Building.Type == DictionaryInfo.BuildingType.Market).Click();
					TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
					TestGame.Opened<BuildingPanel>().GetTabByIndex(0).GetChilds<BuildingImproveBlock>(true).Single().ImproveClick();
					TestGame.RunFramesUntil(() => Ngui.gui.ProgressWidget.Items.OfType<BuildingProgressItem>().Any(item => item.QueueData.PlacementId == 12 && item.FreeBoostEnabled));
					TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
					Ngui.gui.ProgressWidget.Items.OfType<BuildingProgressItem>().Single(item => item.QueueData.PlacementId == 12).FreeAccelerate();
					TestGame.RunFramesUntil(() => DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Market) != null);
					TestGame.CloseAll();
					// Building it completes the quest that asks for it, whose panel gives its reward.
					TestGame.RunFramesUntil(() => CoreBase.Game.User.Quests.GetQuestStatus(4403) == QuestStatus.Completed && !Server.BasePlugin.IsWaitCommand);
					long rewards = DataHelper.GetUserItem(1) != null ? DataHelper.GetUserItem(1).Count : 0;
					Ngui.gui.LeftPanel.OpenQuestList();
					TestGame.Opened<QuestListPanel>().GetChilds<QuestListItem>(true).Single(i => i.Name == "Build a market").Click();
					TestGame.Opened<QuestPanel>().TakeAwardClick();
					TestGame.RunFramesUntil(() => CoreBase.Game.User.Quests.GetQuestStatus(4403) == QuestStatus.Closed && DataHelper.GetUserItem(1).Count == rewards + 2);
					TestGame.CloseAll();
				}

				HelpOnLagerthasCity();
				SendResourcesPanel panel = TestGame.Opened<SendResourcesPanel>();
				Assert.Equal("Lagertha", panel.Caption);
				SendResourceBlock block = panel.GetChilds<SendResourceBlock>(true).Single();
				Assert.Equal(Language.Common.Max, block.MaximumTitle);
				// The market's first level carries 1,000 in all: the food is cut to what is left beside the wood.
				var items = panel.GetChilds<SendResourceItem>(true);
				items.Single(item => item.Resource == ResourceType.Wood).Slider.SelectedCountTextProperty.SetValue("300");
				SendResourceItem food = items.Single(item => item.Resource == ResourceType.Food);
				food.Slider.SelectedCountTextProperty.SetValue("2000");
				Assert.Equal(700, food.Slider.SelectedCount);
				Assert.Equal(Language.Market_Dialog.TotalSelected + " 1,000/1,000", panel.TotalSelected);
				Assert.Equal(Language.Market_Dialog.Tax30 + " 300", panel.Tax);

				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				wood = city.Resources[ResourceType.Wood].Value;
				block.SendClick();
				TestGame.RunFramesUntil(() => city.March.Values.Any(march => march.Type == MarchType.ResourceTransport));
			}
			finally
			{
				WorldJobsTests.BackToTheCity();
			}

			// The caravan carries them to her, and they have left the city.
			MarchData caravan = city.March.Values.Single(march => march.Type == MarchType.ResourceTransport);
			Assert.Equal("Lagertha", caravan.User.Name);
			Assert.Equal(300, caravan.Resources.Resources[ResourceType.Wood]);
			Assert.Equal(700, caravan.Resources.Resources[ResourceType.Food]);
			Assert.True(city.Resources[ResourceType.Wood].Value < wood - 290);
			// Sped up, it unloads and turns back; sped up again, it is home.
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.March.Speedup(1, caravan.Key, 5, true);
			TestGame.RunFramesUntil(() => city.March[caravan.Key].Direction == MarchDirection.Backward && !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.March.Speedup(1, caravan.Key, 5, true);
			TestGame.RunFramesUntil(() => !city.March.ContainsKey(caravan.Key));
			LeaveAlliance();
		}

		[Fact]
		public void Job41CompetitionsListTheActiveOnesAndOpenWithThePlayersPoints()
		{
			TestGame.Start();
			// A closed competition stays out of the list.
			TestGame.Receive("{\"e\":\"cmp.add\",\"cmp\":[{\"tid\":4102,\"ctp\":" + (int)CompetitionsType.Raid + ",\"st\":" + (int)CompetitionStatus.Closed
				+ ",\"t\":3600,\"cpt\":{\"" + LanguageInitializer.currentLang + "\":\"Raid on York\"}}]}");
			Ngui.gui.LeftPanel.OpenEventsPanel();
			CompetitionsPanel panel = TestGame.Opened<CompetitionsPanel>();
			Assert.Equal(Language.DailyCompetitions_Dialog.Win_Name, panel.PanelCaption);
			CompetitionListItem raid = panel.GetChilds<CompetitionListItem>(true).Single(i => i.Name == "Raid on Paris");
			Assert.DoesNotContain("Raid on York", panel.GetChilds<CompetitionListItem>(true).Select(i => i.Name));
			TestGame.Receive("{\"e\":\"cmp.del\",\"tid\":4102}");

			raid.Click();
			CompetitionInfoPanel info = TestGame.Opened<CompetitionInfoPanel>();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CompetitionOpened != null && CoreBase.Game.User.CompetitionOpened.TimerId == 4101);
			// Its achievements show the player's points.
			TestGame.RunFramesUntil(() => info.GetChilds<Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.CompetitionAchievementsBlock>(true).SingleOrDefault()?.ScoresValue == "40");
			// The raid's rating ranks its players.
			TestGame.RunFramesUntil(() => info.GetChilds<CompetitionRatingItemsList>(true).Count == 3);
			// Two leagues chosen before the first one's page comes list one page.
			CompetitionLeaguesListControl leagues = info.GetChilds<CompetitionLeaguesListControl>(true).Single();
			leagues.SelectLeague(2);
			leagues.SelectLeague(3);
			TestGame.RunFramesUntil(() => info.GetChilds<CompetitionRatingItemsList>(true).Count == 3);
			TestGame.RunFrames(30);
			Assert.Equal(3, info.GetChilds<CompetitionRatingItemsList>(true).Count);
		}

		[Fact]
		public void Job42KingdomAndClanBattlesOpenWithTheirTabs()
		{
			TestGame.Start();
			int ratings = 0;
			ParameterHandler<CompetitionData> rated = _ => ratings++;
			CoreBase.Server.Competitions.EventRating += rated;
			Ngui.gui.LeftPanel.OpenKingdomsBattle();
			CompetitionInfoPanel panel = TestGame.Opened<CompetitionInfoPanel>();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CompetitionOpened != null && CoreBase.Game.User.CompetitionOpened.TimerId == 4201);
			TestGame.RunFrames(2);
			TabControl tabs = panel.GetChild<TabControl>();
			Assert.Equal(new[] { Language.DailyCompetitions_Dialog.Tab_Info, Language.DailyCompetitions_Dialog.Tab_Kingdoms, Language.DailyCompetitions_Dialog.Tab_Clan },
				Enumerable.Range(0, tabs.TabsCount).Select(i => tabs.GetTabButton(i).Text));
			// The kingdoms tab fills with the two sides the server names.
			tabs.SetSelectedIndex(1);
			TestGame.RunFramesUntil(() => panel.GetChilds<KingdomsCompetitionRatingInfoBlock>(true).Count == 1);
			Assert.Equal("300", panel.GetChilds<KingdomsCompetitionRatingInfoBlock>(true).Single().KingdomPoints1);
			// No player of the other kingdom has points.
			Assert.Equal("0", panel.GetChilds<KingdomsCompetitionRatingInfoBlock>(true).Single().KingdomPoints2);
			Assert.Equal(1, panel.GetChilds<KingdomsCompetitionRatingInfoBlock>(true).Single().ScrollValueFirst);
			// One opening asks once for the kingdoms' rating and once for the clans' page (a request queued behind another would go within frames).
			TestGame.RunFramesUntil(() => ratings >= 2 && !Server.BasePlugin.IsWaitCommand);
			TestGame.RunFrames(5);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.Competitions.EventRating -= rated;
			Assert.Equal(2, ratings);
			TestGame.CloseAll();

			// The clan battle of the player's clan against the Varangians.
			JoinAlliance();
			Ngui.gui.LeftPanel.OpenAllianceBattle();
			panel = TestGame.Opened<CompetitionInfoPanel>();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CompetitionOpened.TimerId == 4202);
			TestGame.RunFrames(2);
			tabs = panel.GetChild<TabControl>();
			Assert.Equal(new[] { Language.DailyCompetitions_Dialog.Tab_Info, Language.DailyCompetitions_Dialog.Tab_Clan, Language.DailyCompetitions_Dialog.Tab_Rating, Language.DailyCompetitions_Dialog.Tab_Clansmen },
				Enumerable.Range(0, tabs.TabsCount).Select(i => tabs.GetTabButton(i).Text));
			Assert.Equal("Varangians", AllianceBattleHelper.GetCustom(CoreBase.Game.User.CompetitionOpened).EnemyAlliance.Name);
			tabs.SetSelectedIndex(1);
			TestGame.RunFramesUntil(() => panel.GetChilds<AllianceBattlePointsBlock>(true).Count == 1);
			Assert.Equal("80", panel.GetChilds<AllianceBattlePointsBlock>(true).Single().AlliancePoints1);
			Assert.Equal("50", panel.GetChilds<AllianceBattlePointsBlock>(true).Single().AlliancePoints2);
			// Its rating ranks its own clans, not the kingdoms battle's opened before it.
			tabs.SetSelectedIndex(2);
			TestGame.RunFramesUntil(() => panel.GetChilds<CompetitionRatingItemsList>(true).Count == 2);
			Assert.Equal("1. [JOM] Jomsvikings 80", panel.GetChilds<CompetitionRatingItemsList>(true)[0].GetChilds<SimpleTextBlock>(true).Single().Text);
			TestGame.CloseAll();

			// The throne battle, opened after another competition, shows its own state: Ivar holds the throne; a clansman has its clansmen tab.
			Ngui.gui.LeftPanel.OpenThroneBattle();
			panel = TestGame.Opened<CompetitionInfoPanel>();
			TestGame.RunFramesUntil(() => panel.GetChilds<ThroneBattleStateControl>(true).SingleOrDefault()?.OwnerText?.Contains("Ivar") == true);
			TestGame.RunFrames(2);
			Assert.True(panel.GetChilds<ThroneBattleStateControl>(true).Single().TimerVisible);
			Assert.Equal(Language.DailyCompetitions_Dialog.TillEndOfCompetitionLeft, panel.GetChilds<ThroneBattleStateControl>(true).Single().TimerTitle);
			Assert.Equal(Language.DailyCompetitions_Dialog.Tab_Clansmen, panel.GetChild<TabControl>().GetTabButton(1).Text);
			// It lists the clan's members where their cities stand: all at home, by power.
			panel.GetChild<TabControl>().SetSelectedIndex(1);
			TestGame.RunFramesUntil(() => panel.GetChilds<ThroneBattleAllianceMemberControl>(true).Count == 2);
			Assert.Equal(new[] { Language.EmperorKingdom.InHomeKingdomWithoutColonies }, panel.GetChilds<CompetitionTitleControl>(true).Select(title => title.Text));
			Assert.Equal(new[] { "Lagertha", CoreBase.Game.User.Name }, panel.GetChilds<ThroneBattleAllianceMemberControl>(true).Select(member => member.Nickname));
			// Only the player's own row is highlighted.
			Assert.Equal(new[] { false, true }, panel.GetChilds<ThroneBattleAllianceMemberControl>(true).Select(member => member.Selected));
			TestGame.CloseAll();

			// The throne kingdom open, a clansman's city with no troop in it moves into an empty cell there with the throne
			// teleporter, bought for its gold; its phantom stays at home, and the chat has the throne tab.
			TestGame.Receive("{\"e\":\"cmp.add\",\"cmp\":[{\"tid\":4601,\"ctp\":" + (int)CompetitionsType.KingdomThroneActivator + ",\"st\":" + (int)CompetitionStatus.Started + ",\"t\":3600}]}");
			CityData city = CoreBase.Game.User.CurrentCity;
			Point home = city.Point;
			long money = CoreBase.Game.User.Money;
			var defence = city.DefenceMarch.Keys.ToList();
			foreach (string troop in defence)
			{
				TestGame.Receive("{\"e\":\"def.del\",\"cid\":" + city.Id + ",\"def\":[{\"dkk\":\"" + troop + "\"}]}");
			}
			try
			{
				CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
				TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.World && !ViewSwitcher.Instance.IsSwitching);
				KingdomView_v2.ShowLocation(new Point(257, 514, -5));
				KingdomLocation cell = null;
				TestGame.RunFramesUntil(() => (cell = KingdomView_v2.Instance.GetComponentsInChildren<KingdomLocation>(true).FirstOrDefault(location => location.name == "Location257_514")) != null
					&& CoreBase.Game.User.WorldLocations.ContainsKey(new Point(256, 512, -5)) && !Server.BasePlugin.IsWaitCommand);
				cell.OnClick();
				ThroneEmptyLocationBattleBlock block = TestGame.Opened<Veltelix.WorldLocationDialog>().GetChilds<ThroneEmptyLocationBattleBlock>(true).Single();
				Assert.Equal("100", block.Price);
				// With no throne teleporter the host refuses its Use.
				Assert.Contains("nothing taps: its button is disabled (hasItem=False)", TestGame.Typed("tap ThroneEmptyLocationBattleBlock#0.Use"));
				block.BuyAndUse();
				TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
				TestGame.RunFramesUntil(() => city.Point.Equals(new Point(257, 514, -5)) && city.CityPhantom != null && !Server.BasePlugin.IsWaitCommand);
				Assert.Equal(home, city.CityPhantom.Point);
				Assert.Equal(money - 100, CoreBase.Game.User.Money);
				UnityEngine.GameObject.Find("ChatMiniPanel").GetComponent<ChatMiniPanel>().OpenChatClicked();
				Assert.Single(TestGame.Opened<ChatPanel>().GetChilds<ThroneBattleKingdomChatTab>(true));
				// The throne battle's clansmen tab lists the player in the throne kingdom, Lagertha at home.
				TestGame.CloseAll();
				CompetitionData before = CoreBase.Game.User.CompetitionOpened;
				Ngui.gui.LeftPanel.OpenThroneBattle();
				panel = TestGame.Opened<CompetitionInfoPanel>();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CompetitionOpened != before && !Server.BasePlugin.IsWaitCommand);
				TestGame.RunFrames(2);
				panel.GetChild<TabControl>().SetSelectedIndex(1);
				TestGame.RunFramesUntil(() => panel.GetChilds<ThroneBattleAllianceMemberControl>(true).Count == 2);
				Assert.Equal(new[] { Language.EmperorKingdom.InJotunheim, Language.EmperorKingdom.InHomeKingdomWithoutColonies }, panel.GetChilds<CompetitionTitleControl>(true).Select(title => title.Text));
				Assert.Equal(new[] { CoreBase.Game.User.Name, "Lagertha" }, panel.GetChilds<ThroneBattleAllianceMemberControl>(true).Select(member => member.Nickname));
			}
			finally
			{
				TestGame.CloseAll();
				CoreBase.Server.City.ReplaceKingdomCity(city.Id, home.X, home.Y, home.Z);
				TestGame.RunFramesUntil(() => city.Point.Equals(home) && city.CityPhantom == null && !Server.BasePlugin.IsWaitCommand);
				// The map looks at the city's kingdom again.
				KingdomView_v2.ShowLocation(home);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.WorldLocations.ContainsKey(home) && !Server.BasePlugin.IsWaitCommand);
				TestGame.Receive("{\"e\":\"cmp.del\",\"tid\":4601}");
				CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
				TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && !ViewSwitcher.Instance.IsSwitching);
				TestGame.Receive("{\"e\":\"def.add\",\"cid\":" + city.Id + ",\"def\":[" + Lagertha + "]}");
			}
			LeaveAlliance();
		}

		[Fact]
		public void Job42AKingdomsBattleWithOnePresentOpensItsInfo()
		{
			TestGame.Start();
			try
			{
				// The kingdoms battle gives one present.
				TestGame.LogInTo(state => state.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 }, { \"qid\": 974 } ]")
					.Replace("\"ip\": { \"kid1\": 1, \"kid2\": 2 },", "\"ip\": { \"kid1\": 1, \"kid2\": 2 }, \"prs\": [ { \"pid\": 3, \"iid\": 2, \"v\": 1 } ],"));
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				// A clansman's info tab offers it.
				JoinAlliance();
				Ngui.gui.LeftPanel.OpenKingdomsBattle();
				CompetitionInfoPanel panel = TestGame.Opened<CompetitionInfoPanel>();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CompetitionOpened != null && CoreBase.Game.User.CompetitionOpened.TimerId == 4201);
				TestGame.RunFrames(2);
				Assert.True(Assert.Single(panel.GetChilds<KingdomsCompetitionBonusItemsBlock>(true)).IsCreated);
			}
			finally
			{
				TestGame.Start();
			}
		}

		// Lagertha's troop in the player's city, as the state has it.
		private const string Lagertha = "{\"dkk\":\"l1\",\"usr\":{\"uid\":2,\"fid\":2,\"fn\":\"Lagertha\",\"ph\":\"2\",\"pwr\":900,\"aln\":{\"aid\":7,\"n\":\"Jomsvikings\",\"t\":\"JOM\",\"rid\":1}},\"unt\":[{\"uid\":1,\"t\":40,\"s\":40}]}";

		[Fact]
		public void Job43TasksNameTheirAwardsAndACompletedOneGivesItsReward()
		{
			TestGame.Start();
			Ngui.gui.LeftPanel.OpenTasksPanel();
			TasksPanel panel = TestGame.Opened<TasksPanel>();
			Assert.Equal(Language.Tasks_Dialog.Win_Name, panel.Caption);
			TaskListItem build = panel.GetChilds<TaskListItem>(true).Single(i => i.Task.Id == "1");
			Assert.Equal((string)Language.Tasks.Title[1], build.Text);
			Assert.Equal(Language.Items.Name[1].Value, build.GetChilds<TaskAwardBonusBlock>(true).Single().Text);

			// The completed task gives its speed-up and leaves the list.
			long before = CoreBase.Game.User.Items.ContainsKey(2) ? CoreBase.Game.User.Items[2].Count : 0;
			panel.GetChilds<TaskListItem>(true).Single(i => i.Task.Id == "3").ButtonClick();
			TestGame.RunFramesUntil(() => !panel.GetChilds<TaskListItem>(true).Any(i => i.Task.Id == "3"));
			Assert.Equal(before + 1, CoreBase.Game.User.Items[2].Count);
		}

		[Fact]
		public void Job43ClanTasksAskForAClanAndARunningTaskIsTimedWithASpeedup()
		{
			TestGame.Start();
			LeaveAlliance();
			string clan = "\"cid\":" + (int)TaskClass.Alliance;
			TestGame.Receive("{\"e\":\"tcc.add\"," + clan + ",\"tsc\":[{\"tid\":\"t43c\",\"tt\":1,\"sid\":" + (int)TaskStatus.Active + ",\"tx\":1,\"t\":600,\"s\":600}]}");
			PanelManager.OpenTasksPanel();
			TabControl tabs = TestGame.Opened<TasksPanel>().GetChilds<TabControl>(true).Single();
			var clanTab = tabs.GetChilds<TaskListTab>()[1];
			Assert.Equal(Language.Tasks_Dialog.ToPerformThisTaskYouNeedAllianceJoinOneOrCreate, clanTab.GetChilds<TaskMessageBlock>(true).Single().Text);
			TaskListItem running = clanTab.GetChilds<TaskListItem>(true).Single();
			Assert.Equal(Language.Common.SpeedUp, running.ButtonText);
			Assert.NotEmpty(running.Time);
			TestGame.Receive("{\"e\":\"tsc.rmv\"," + clan + ",\"tsc\":[{\"tid\":\"t43c\"}]}");
		}

		[Fact]
		public void Job44QuestListRecommendsAnActiveQuestAndListsTheDoneOnesLast()
		{
			TestGame.Start();
			Ngui.gui.LeftPanel.OpenQuestList();
			QuestListPanel panel = TestGame.Opened<QuestListPanel>();
			Assert.IsType<Veltelix.QuestListPanel>(panel);
			Assert.Equal("Name your city", panel.GetChilds<QuestListItem>(true).First().Name);

			// A done quest leaves the recommendation and goes under Done, after the active ones.
			TestGame.Receive("{\"e\":\"qsc.add\",\"qsc\":[{\"qid\":4401}]}");
			TestGame.RunFrames(3);
			var rows = panel.GetChilds<QuestListItem>(true);
			Assert.NotEqual("Name your city", rows.First().Name);
			Assert.True(rows.FindLastIndex(i => !i.IsCompleted) < rows.FindIndex(i => i.Name == "Name your city" && i.IsCompleted));
		}

		[Fact]
		public void Job45TheDueChestGivesItsPrizeAndTheLoginBonusItsAwards()
		{
			TestGame.Start();
			// At login the chest is due and the day's login bonus waits.
			long speedups = CoreBase.Game.User.Items[1].Count;
			// The HUD's chest, which started after the login brought the chest's timer.
			Ngui.gui.Common.ChestClick();
			ChestBlock chest = TestGame.Opened<ChestPanel>().GetChilds<ChestBlock>(true).Single();
			// The due chest asks the server for its prize: a speed-up, and the next chest in an hour.
			TestGame.RunFramesUntil(() => chest.GetChilds<ChestPresentItem>(true).Count == 1 && CoreBase.Game.DailyBonusManager.DailyBonus.RemainingTime > 0);
			Assert.Equal(speedups + 1, CoreBase.Game.User.Items[1].Count);
			chest.GetPrizeClick();
			TestGame.CloseAll();

			// The HUD shows its button for the bonus the login brought.
			Assert.True(Ngui.gui.Common.LoginBonusVisible);
			Ngui.gui.Common.LoginBonusClick();
			DailyLoginBonusBlock block = TestGame.Opened<DailyLoginBonusPanel>().GetChilds<DailyLoginBonusBlock>(true).Single();
			Assert.Equal("+1", block.FirstBonusCount);
			Assert.Equal("+3", block.SecondBonusCount);
			long hours = CoreBase.Game.User.Items[2].Count;
			block.Click();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Items[2].Count == hours + 3);
			Assert.Equal(-1, CoreBase.Game.DailyBonusManager.DailyLoginBonusID);
			TestGame.CloseAll();
		}

		[Fact]
		public void Job46RouletteCountsThePlayersChips()
		{
			TestGame.Start();
			// Two packs of five bones.
			TestGame.Receive("{\"e\":\"itm.add\",\"itm\":[{\"iid\":46,\"c\":2}]}");
			// Nothing in the program opens the roulette; it is opened as PanelManager opens any panel.
			PanelManager.Instance.OpenPanel(typeof(RoulettePanel));
			RoulettePanel panel = TestGame.Opened<RoulettePanel>();
			Assert.Equal(Language.Roulette_Dialog.Win_Name, panel.Caption);
			RouletteCardMixerBlock3D mixer = panel.GetChilds<RouletteCardMixerBlock3D>(true).Single();
			Assert.Equal(Language.Common.Use, mixer.MixButton);
			Assert.Equal(10, mixer.ChipsCount);
			TestGame.Receive("{\"e\":\"itm.del\",\"itm\":[{\"iid\":46}]}");
		}

		private static string Competition(int timerId, CompetitionsType type, CompetitionStatus status, string caption)
		{
			return "{\"tid\":" + timerId + ",\"ctp\":" + (int)type + ",\"st\":" + (int)status + ",\"t\":3600,\"cpt\":{\"" + LanguageInitializer.currentLang + "\":\"" + caption + "\"}}";
		}

		/// <summary>Types in the search's input: its text reaches the bound name and the input raises Changed.</summary>
		private static void Type(AllianceSearchControl search, string text)
		{
			search.AllyName = text;
			((UIInputBase)typeof(AllianceSearchControl).GetField("_input", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(search)).value = text;
		}

		/// <summary>The player joins the stand-in's open clan 7, "Jomsvikings" [JOM], as a clan's screen would ask.</summary>
		private static void JoinAlliance()
		{
			if (CoreBase.Game.User.HasAlliance())
			{
				return;
			}
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.Alliance.SendRequestToAlliance(7, string.Empty);
			// The clan city comes after the clan.
			TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance() && CoreBase.Game.User.AllianceMembers.List.Count > 0 && DataHelper.HasAllianceCity());
		}

		/// <summary>The player founds a clan and leads it.</summary>
		private static void FoundAlliance(string name, string tag)
		{
			CoreBase.Server.Alliance.CreateAlliance(name, tag, string.Empty, string.Empty, "en");
			TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance() && CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader);
		}

		private static void LeaveAlliance()
		{
			if (CoreBase.Game.User.HasAlliance())
			{
				CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
				TestGame.RunFramesUntil(() => !CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
			}
		}

		/// <summary>Opens the clan screen as a member and picks the entry of that type in its menu.</summary>
		private static void MyAllianceMenu(int type)
		{
			TestGame.Start();
			JoinAlliance();
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>());
			TestGame.Opened<AlliancePanel>().GetChilds<AllianceMenuBlockControl>(true).Single(b => b.Type == type).Select();
		}
	}
}
