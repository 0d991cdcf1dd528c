using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using BuildingType = DictionaryInfo.BuildingType;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The world, march and throne jobs (21-33 of shared/analysis/jobs.md): each screen opened the way the program
	/// opens it in the started game, on data the test puts in as server messages.
	/// </summary>
	[Collection("PlayerLoop")]
	public class WorldJobsTests
	{
		[Fact]
		public void Job21TappedMapLocationOpensItsDialogNamedForItsOwner()
		{
			TestGame.Start();
			try
			{
				// The map looks at the player's city and shows the locations of the sectors around it.
				CoreBase.Game.KingdomManager.LocationClicked(new Point(126, 84, 1));
				WorldLocationDialog dialog = TestGame.Opened<WorldLocationDialog>();
				Assert.Single(dialog.GetChilds<WorldCityLocationDescriptionBlock>(true));
				Assert.Equal("[JOM] Lagertha", Find<LocationCaptionControl>(dialog).Text);
				// A player of no clan: his city's dialog shows his clan missing.
				Receive("{'e':'lcn.upd','cs':[{'lid':3,'lx':141,'ly':91,'kid':1,'ll':2,'cid':8,'usr':{'uid':6,'fn':'Ubbe'}}]}");
				CoreBase.Game.KingdomManager.LocationClicked(new Point(141, 91, 1));
				Assert.Contains(Language.Locations_Dialog.IsMissing, Find<WorldUserInfoBlock>(TestGame.Opened<WorldLocationDialog>()).Alliance);
			}
			finally
			{
				BackToTheCity();
			}
		}

		[Fact]
		public void Job21TapOffTheMapOrOnAMonsterOfNoEventOpensNothing()
		{
			TestGame.Start();
			Receive("{'e':'lcn.upd','cs':[{'lid':" + (int)LocationType.Monster + ",'lx':150,'ly':95,'kid':1,'ll':1,'mid':99,'eid':4121}]}");
			PanelManager.ShowWorldLocationDialog(null, new Point(512, 10, 1));
			CoreBase.Game.KingdomManager.LocationClicked(new Point(150, 95, 1));

			TestGame.RunFrames(5);
			Assert.Equal(0, PanelManager.Instance.GetPanelsCount());
			// Once the monster's event is known, the same tap opens the monster's dialog.
			Receive("{'e':'cmp.add','cmp':[{'tid':4121,'ctp':" + (int)CompetitionsType.Monstr + ",'st':" + (int)CompetitionStatus.Active + ",'t':3600,'mns':[{'id':99}]}]}");
			CoreBase.Game.KingdomManager.LocationClicked(new Point(150, 95, 1));
			Assert.Equal(LocationType.Monster, TestGame.Opened<WorldLocationDialog>().Data.WorldLocation.Data.Type);
			Receive("{'e':'cmp.del','tid':4121}");
		}

		[Fact]
		public void Job21KingdomFromTheKingdomsListShowsItsInfo()
		{
			TestGame.Start();
			try
			{
				// Pinched out past its farthest zoom, the world map gives way to the kingdoms map.
				CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
				TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.World && !ViewSwitcher.Instance.IsSwitching);
				// The map around the city has come (pinched out before, its sectors come to a map that is gone, and it stays empty).
				TestGame.RunFramesUntil(() => UnityEngine.GameObject.Find("Location126_84")?.GetComponent<KingdomLocation>()?.LocationData != null);
				var input = UnityEngine.Object.FindObjectOfType<InputController_v2>();
				((System.Delegate)typeof(InputController_v2).GetField("ZoomEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.GetValue(input)).DynamicInvoke(2f);
				KingdomsInfoView midgard = null;
				TestGame.RunFramesUntil(() => (midgard = UnityEngine.GameObject.Find("Kingdom1")?.GetComponent<KingdomsInfoView>()) != null && !ViewSwitcher.Instance.IsSwitching);
				Assert.Equal(GUILocationType.Kingdoms, ViewSwitcher.Instance.CurrentViewType);
				midgard.OnClick();
				TestGame.RunFramesUntil(() => PanelManager.Instance.GetPanel<KingdomInfoDialog>() != null);

				KingdomInfoControl info = Find<KingdomInfoControl>(TestGame.Opened<KingdomInfoDialog>());
				Assert.Equal("Midgard #1", info.KingdomName);
				Assert.Equal(Language.Bookmarks_Dialog.ThereIsNot, info.King);
				TestGame.CloseAll();

				// A number no kingdom has is refused; the kingdom's number is looked at.
				Ngui.gui.UpPanel.FindKingdom();
				KingdomFindControl find = Find<KingdomFindControl>(TestGame.Opened<KingdomFindDialog>());
				find.InputText = "0";
				find.GoClick();
				Assert.Equal(Language.Kingdom_Dialog.YouEnteredWrongKingdomNumber, find.WarningCaption);
				find.InputText = "1";
				find.GoClick();
				TestGame.RunFramesUntil(() => PanelManager.Instance.GetPanel<KingdomFindDialog>() == null);
			}
			finally
			{
				BackToTheCity();
			}
		}

		[Fact]
		public void Job22AttackSentFromTheMapLeavesTheCityAsAMarchToItsTarget()
		{
			TestGame.Start();
			var marches = CoreBase.Game.User.CurrentCity.March;
			int before = marches.Count;
			try
			{
				TapOnTheMap("Location126_84").GetChilds<WorldEnemyUserButtonBlock>(true)[0].LeftClick();
				// Her city is below level six: the player is asked first.
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();

				WorldSendUnitsPanelWithBonuses panel = TestGame.Opened<WorldSendUnitsPanelWithBonuses>();
				Assert.Equal(new[] { UnitId.Warrior1, UnitId.Archer1 }, panel.GetChilds<WorldSendUnitItem>(true).Select(item => item.Unit.Id));
				panel.GetChilds<WorldSendUnitItem>(true)[0].SelectUnits(20);
				Find<WorldSendBlock>(panel).SendClick();
				TestGame.RunFramesUntil(() => marches.Count > before);
			}
			finally
			{
				BackToTheCity();
			}

			MarchData march = marches.Values.Single(sent => sent.User.Name == "Lagertha" && sent.Direction == MarchDirection.Forward);
			Assert.Equal(MarchType.Attack, march.Type);
			Assert.Equal(new Point(126, 84, 1), march.Location.Point);
			Assert.True(march.HasHero);
			Assert.Equal(20, march.UnitList.Single(unit => unit.Id == UnitId.Warrior1).Total);

			// Turned back at once, the troop is home in a moment.
			CoreBase.Server.March.Return(1, march.Key);
			WaitUntilHome(march.Key);
		}

		[Fact]
		public void Job22ChooseAllSplitsTheMarchLimitEvenlyOverTheUnitTypes()
		{
			TestGame.Start();
			// The command center's level lets 120 warriors march.
			AddBuilding(BuildingType.CommandCenter);
			Receive("{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':100},{'uid':3,'c':50}]}");
			PanelManager.ShowWorldSendUnitsPanel(Location("{'lid':3,'lx':141,'ly':91,'kid':1,'ll':2,'cid':8,'usr':{'uid':6,'fn':'Ubbe'}}"), MarchType.Reinforcement);

			WorldSendUnitsPanelWithBonuses panel = TestGame.Opened<WorldSendUnitsPanelWithBonuses>();
			WorldSendBlock send = Find<WorldSendBlock>(panel);
			send.ChooseAllClick();
			Assert.Equal(new long[] { 50, 50, 20 }, panel.GetChilds<WorldSendUnitItem>(true).Select(item => item.SelectedCount));
			Assert.Equal("120 / 120", send.Count);
			// The leader left at home stays so when the city's units change.
			WorldSendHumanBlock leader = panel.GetChilds<WorldSendHumanBlock>(true)[0];
			leader.SendClick();
			Receive("{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':90}]}");
			TestGame.RunFrames(3);
			Assert.False(panel.GetChilds<WorldSendHumanBlock>(true)[0].SendHero);
		}

		[Fact]
		public void Job22ChooseAllOnARaidSharesTheLimitOverTheListedTroopsOnly()
		{
			TestGame.Start();
			AddBuilding(BuildingType.CommandCenter);
			Receive("{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':100},{'uid':3,'c':50},{'uid':6,'c':20}]}");
			var data = new PanelData { CityId = 1, WorldLocation = Location("{'lid':3,'lx':141,'ly':91,'kid':1,'ll':2,'cid':8,'usr':{'uid':6,'fn':'Ubbe'}}") };
			data.Set("marchType", MarchType.Raid);
			PanelManager.Instance.OpenPanel(typeof(WorldSendUnitsPanel), data);

			// The spies, not listed on a raid, take no share of the 120: the warriors fill what the archers leave.
			WorldSendUnitsPanel panel = TestGame.Opened<WorldSendUnitsPanel>();
			Find<WorldSendBlock>(panel).ChooseAllClick();
			Assert.Equal(new long[] { 70, 50 }, panel.GetChilds<WorldSendUnitItem>(true).Select(item => item.SelectedCount));
			TestGame.CloseAll();
		}

		[Fact]
		public void Job23MarchListedInTheCommandCenterIsSpedUpWithAnItem()
		{
			TestGame.Start();
			var marches = CoreBase.Game.User.CurrentCity.March;
			CoreBase.Server.March.Send(1, MarchType.Attack, new Point(124, 79, 1), new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
			TestGame.RunFramesUntil(() => marches.Values.Any(sent => sent.Location.Point.Equals(new Point(124, 79, 1))));
			string key = marches.Values.First(sent => sent.Location.Point.Equals(new Point(124, 79, 1))).Key;

			// The HUD's marches button opens the command center on its marches tab.
			Ngui.gui.UserMarchButton.Click();
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			var list = Assert.IsAssignableFrom<CommandCenterMarchesContent>(panel.GetTabByIndex(2));
			list.GetChilds<CommandCenterMarchItem>(true).Single(item => item.March.Key == key).Click();
			CommandCenterMarchDetailPanel details = TestGame.Opened<CommandCenterMarchDetailPanel>();
			details.GetChilds<CommonButton>(true).Single(button => button.Text == Language.Common.SpeedUp).Click();

			// Five minutes off a one-minute march: it ends, and the troop is home.
			TestGame.Opened<MarchSpeedupPanel>().GetChilds<ResourceItem>(true).Single(item => item.Item.Id == 5).Use();
			TestGame.RunFramesUntil(() => !marches.ContainsKey(key));
			TestGame.CloseAll();
		}

		[Fact]
		public void Job23OutgoingMarchIsCalledBackWithTheReturnItemFromItsCancelDialog()
		{
			TestGame.Start();
			var marches = CoreBase.Game.User.CurrentCity.March;
			CoreBase.Server.March.Send(1, MarchType.Attack, new Point(118, 82, 1), new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
			TestGame.RunFramesUntil(() => marches.Values.Any(sent => sent.Location.Point.Equals(new Point(118, 82, 1))));
			string key = marches.Values.First(sent => sent.Location.Point.Equals(new Point(118, 82, 1))).Key;
			long returnItems = DataHelper.GetUserItem(Veltelix.Framework.Constants.MarchReturnItemId).Count;

			// The march's details in the command center offer its cancel; on a march still going out the dialog shows the return item.
			Ngui.gui.UserMarchButton.Click();
			var list = Assert.IsAssignableFrom<CommandCenterMarchesContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(2));
			list.GetChilds<CommandCenterMarchItem>(true).Single(item => item.March.Key == key).Click();
			TestGame.Opened<CommandCenterMarchDetailPanel>().GetChilds<CommonButton>(true).Single(button => button.Text == Language.Common.Cancel).Click();
			MarchCancelDialog dialog = TestGame.Opened<MarchCancelDialog>();
			Assert.False(Find<MarchCancelReturnBlock>(dialog).Visible);
			MarchCancelCancelBlock cancel = Find<MarchCancelCancelBlock>(dialog);
			Assert.True(cancel.Visible && cancel.HasItem);
			cancel.Use();

			// The item is used up and the troop heads home.
			TestGame.RunFramesUntil(() => marches[key].Direction == MarchDirection.Backward);
			Assert.False(cancel.Visible);
			Assert.Equal(returnItems - 1, DataHelper.GetUserItem(Veltelix.Framework.Constants.MarchReturnItemId)?.Count ?? 0);
			TestGame.CloseAll();
			WaitUntilHome(key);
		}

		[Fact]
		public void Job23CaptureGathersOnItsFieldInTheGarrisonsUntilCalledBackWithItsLoad()
		{
			TestGame.Start();
			var marches = CoreBase.Game.User.CurrentCity.March;
			CoreBase.Server.March.Send(1, MarchType.Attack, new Point(123, 78, 1), new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
			TestGame.RunFramesUntil(() => marches.Values.Any(sent => sent.Location.Point.Equals(new Point(123, 78, 1))));
			string key = marches.Values.First(sent => sent.Location.Point.Equals(new Point(123, 78, 1))).Key;
			CoreBase.Server.March.Speedup(1, key, 5, true);
			TestGame.RunFramesUntil(() => marches[key].Direction == MarchDirection.Mining);
			// Its speed-up panel shows the collecting message in place of the timer.
			PanelManager.ShowMarchSpeedup(1, key);
			MarchSpeedupPanel speedup = TestGame.Opened<MarchSpeedupPanel>();
			TestGame.RunFrames(2);
			Assert.True(Find<TextWithOrnamentAndButton>(speedup).FindParent<BackgroundControl>().Visible);
			Assert.False(Find<MarchSpeedupBlock>(speedup).FindParent<BackgroundControl>().Visible);
			TestGame.CloseAll();
			System.Threading.Thread.Sleep(2000);
			// The gathering sped up five minutes: it stays less than the hour its shield will last.
			CoreBase.Server.March.Speedup(1, key, 5, true);
			TestGame.RunFramesUntil(() => marches[key].RemainingTime < 3400 && !Server.BasePlugin.IsWaitCommand);

			// The field shows its gatherer, the player, with his shield's and his march's blocks.
			WorldLocationDialog field = TapOnTheMap("Location123_78");
			TestGame.RunFramesUntil(() => DataHelper.IsMyResourceLocation(field.Data.WorldLocation));
			Assert.True(Find<WorldLocationShieldBlock>(field).Visible);
			Assert.True(Find<WorldLocationMarchBlock>(field).Visible);
			// Its shield block opens the shield panel for the gathering march; the item shields the field and the march (act.lsh).
			Find<WorldLocationShieldBlock>(field).OnClick();
			LocationShieldPanel shieldPanel = TestGame.Opened<LocationShieldPanel>();
			shieldPanel.GetChilds<ResourceItem>(true).Single(item => item.Item.Id == 20).Use();
			// The panel stays open over its gathering march's update (mrq.upd), the field protected.
			TestGame.RunFramesUntil(() => Find<LocationShieldBarControl>(shieldPanel).ShieldStatus == Language.ScannerSchild.LocationProtected);
			// Its bar reaches past the gathering's progress by the shield's time.
			Assert.True(Find<LocationShieldBarControl>(shieldPanel).ShieldValue > Find<LocationShieldBarControl>(shieldPanel).SliderValue);
			Assert.Matches("^(1" + Language.Common.Timer_Hour + " 0|59)" + Language.Common.Timer_Minute, Find<LocationShieldBarControl>(shieldPanel).ShieldTime);
			Assert.Same(shieldPanel, PanelManager.Instance.ActivePanel);
			// One bought there (act.itbu) takes its 100 gold and shields the field for its hour more.
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			long money = CoreBase.Game.User.Money;
			shieldPanel.GetChilds<ResourceItem>(true).Single(item => item.Item.Id == 20).BuyAndUse();
			var gathering = marches[key];
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Money == money - 100 && gathering.Boosts[BoostType.ProtectionShield].RemainingTime > 3600);
			PanelManager.Close(shieldPanel);
			TestGame.RunFramesUntil(() => Find<WorldLocationShieldBlock>(TestGame.Opened<WorldLocationDialog>()).HasShield);
			BackToTheCity();
			Ngui.gui.UserCampButton.Click();
			TestGame.Opened<BuildingPanel>().GetTabByIndex(2).GetChilds<CommandCenterMarchItem>(true).Single(item => item.March.Key == key).Click();
			var shield = Find<Navigation.MarchDetailsMiningShieldBlock>(TestGame.Opened<CommandCenterMarchDetailPanel>());
			TestGame.RunFrames(2);
			Assert.True(shield.Visible && shield.HasShield);
			shield.OnClick();
			Assert.Equal(Language.ScannerSchild.LocationProtected, Find<LocationShieldBarControl>(TestGame.Opened<LocationShieldPanel>()).ShieldStatus);
			BackToTheCity();

			// The food field's captors stay there, listed in the garrisons, described as gathering; the cancel dialog's return calls them home.
			Ngui.gui.UserCampButton.Click();
			var garrisons = Assert.IsAssignableFrom<CommandCenterGarrisonContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(3));
			CommandCenterGarrisonMarchItem row = garrisons.GetChilds<CommandCenterGarrisonMarchItem>(true).Single(item => item.March.Key == key);
			Assert.Contains(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress.ToString(), row.Description);
			// What they have gathered of what they can carry.
			Assert.Matches("^[1-9][0-9,]*/3,600$", row.ProgressString);
			row.CancelClick();
			Find<MarchCancelReturnBlock>(TestGame.Opened<MarchCancelDialog>()).Click();
			TestGame.RunFramesUntil(() => marches[key].Direction == MarchDirection.Backward);
			TestGame.CloseAll();
			long load = marches[key].Resources.Resources[ResourceType.Food];
			Assert.True(load > 0);
			CoreBase.Server.March.Speedup(1, key, 5, true);
			WaitUntilHome(key);
		}

		[Fact]
		public void Job23ReinforcementOfAClansmanIsListedAmongTheGarrisonsReinforcements()
		{
			TestGame.Start();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.Alliance.SendRequestToAlliance(7, string.Empty);
			TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
			try
			{
				// Lagertha's city: the troop stays with her as a reinforcement, no longer a march.
				var marches = CoreBase.Game.User.CurrentCity.March;
				var reinforcements = CoreBase.Game.User.CurrentCity.ReinforceMarch;
				CoreBase.Server.March.Send(1, MarchType.Reinforcement, new Point(126, 84, 1), new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
				TestGame.RunFramesUntil(() => marches.Values.Any(sent => sent.Location.Point.Equals(new Point(126, 84, 1))));
				string key = marches.Values.First(sent => sent.Location.Point.Equals(new Point(126, 84, 1))).Key;
				CoreBase.Server.March.Speedup(1, key, 5, true);
				TestGame.RunFramesUntil(() => reinforcements.ContainsKey(key) && !marches.ContainsKey(key));

				Ngui.gui.UserCampButton.Click();
				var garrisons = Assert.IsAssignableFrom<CommandCenterGarrisonContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(3));
				Assert.Empty(garrisons.GetChilds<CommandCenterGarrisonMarchItem>(true));
				garrisons.GetChilds<CommandCenterGarrisonReinforceItem>(true).Single().DetailsClick();
				Find<ReinforceSendBackButton>(TestGame.Opened<CommandCenterReinforceDetailPanel>()).Click();
				TestGame.RunFramesUntil(() => !reinforcements.ContainsKey(key) && marches.ContainsKey(key) && marches[key].Direction == MarchDirection.Backward);
				TestGame.CloseAll();
				CoreBase.Server.March.Speedup(1, key, 5, true);
				WaitUntilHome(key);
			}
			finally
			{
				LeaveTheClan();
			}
		}

		[Fact]
		public void Job23ForcesInTheCityCountTheUnitsOfEveryOutgoingAssaultMarch()
		{
			TestGame.Start();
			PanelManager.OpenMarchPanel();
			CommandCenterUnitsBlock mine = Find<CommandCenterUnitsBlock>(Assert.IsAssignableFrom<CommandCenterUnitsContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(1)));
			long home = mine.UnitCount;
			string march = "{'mkk':'a23%','mid':" + (int)MarchType.AssaultCreator + ",'did':" + (int)MarchDirection.Outgoing + ",'t':60,'s':60,'unt':[{'uid':1,'t':%,'s':%}]}";
			try
			{
				// Two assault marches out with warriors: both troops count among the player's forces.
				Receive("{'e':'mrq.add','cid':1,'mrq':[" + march.Replace("%", "10") + "," + march.Replace("%", "20") + "]}");
				Assert.Equal(home + 30, mine.UnitCount);
			}
			finally
			{
				Receive("{'e':'mrq.del','cid':1,'mrq':[{'mkk':'a2310'},{'mkk':'a2320'}]}");
				TestGame.CloseAll();
			}
		}

		[Fact]
		public void Job24WatchtowerFindsTheKingdomsLocationsOfTheChosenType()
		{
			TestGame.Start();
			AddBuilding(BuildingType.Watchtower);
			PanelManager.OpenSentinelPanel(LocationType.Wood);

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			TestGame.RunFramesUntil(() => panel.GetChilds<SentinelItemContent>(true).Count > 0);
			Assert.Equal(new Point(118, 82, 1), panel.GetChilds<SentinelItemContent>(true)[0].LocationData.Point);
		}

		[Fact]
		public void Job25EmbassyListsTheAlliesReinforcingTheCity()
		{
			TestGame.Start();
			AddBuilding(BuildingType.Embassy);
			Receive("{'e':'def.add','cid':1,'def':[" + Defence("w25", "Ubbe", null) + "]}");
			PanelManager.OpenEmbassyPanel();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			EmbassyClassListItem item = panel.GetTabByIndex(1).GetChilds<EmbassyClassListItem>(true).Single(listed => listed.NameValue == "Ubbe");
			Assert.Equal("30", item.UnitsValue);
			Assert.Equal("900", item.MightValue);
			// The embassy's level gives its capacity.
			Assert.Equal(" 1,000", Find<ReinforcementUnitsContent>(panel.GetTabByIndex(1)).TotalUnitsText);
		}

		[Fact]
		public void Job26MilitaryBlockListsOnlyTheAssaultTeamsInTheCity()
		{
			TestGame.Start();
			AddBuilding(BuildingType.MilitaryBlock);
			Receive("{'e':'def.add','cid':1,'def':[" + Defence("w26a", "Bjorn", "a26") + "," + Defence("w26b", "Floki", null) + "]}");
			PanelManager.OpenAssaultInfo();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			var names = panel.GetTabByIndex(1).GetChilds<EmbassyClassListItem>(true).Select(item => item.NameValue).ToList();
			Assert.Contains("Bjorn", names);
			Assert.DoesNotContain("Floki", names);
		}

		[Fact]
		public void Job26AssaultDetailsListTheTeamsPartiesMineFirstThenNewest()
		{
			TestGame.Start();
			AddBuilding(BuildingType.MilitaryBlock);
			string rally = "{'asid':'a26','rmc':[],'mu':1000,'mm':5,'sid':" + (int)AssaultStatus.Joining + "," +
				"'crt':{'uid':2,'fn':'Bjorn','lcn':{'lid':3,'lx':126,'ly':84,'kid':1}},'dst':{'uid':5,'fn':'Ivar','lcn':{'lid':3,'lx':140,'ly':90,'kid':1}}}";
			Receive("{'e':'ass.add','ass':[" + rally + "]}");
			var assault = new AssaultData(SimpleJson.JSON.Parse(rally.Replace('\'', '"')), System.DateTime.Now);
			PanelManager.OpenAssaultInfo(assault);
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel is CaptionPanel panel && panel.GetType().Name == "AssaultDetailsPanel_v2");

			Receive("{'e':'ass.pas','aid':'a26','pas':[" + Party("p1", 3, "Floki", 200) + "," + Party("p2", 1, "Viking", 100) + "," + Party("p3", 2, "Bjorn", 300) + "]}");
			TestGame.RunFrames(3);
			DynamicPanel details = PanelManager.Instance.ActivePanel;
			Assert.Equal(3, details.GetChilds<AssaultPartyListItemContainer>(true).Count);
			Assert.Equal(new[] { "Viking", "Bjorn", "Floki" }, details.Data.Get<List<AssaultPartyData>>("partyList").Select(party => party.User.Name));

			// Floki's party withdraws: the rally's update names it among the removed, and it leaves the list.
			Receive("{'e':'ass.upd','asid':'a26','rmc':[{'mid':'p1'}],'mu':1000,'mm':5,'sid':" + (int)AssaultStatus.Joining + "}");
			TestGame.RunFrames(3);
			Assert.Equal(new[] { "Viking", "Bjorn" }, details.Data.Get<List<AssaultPartyData>>("partyList").Select(party => party.User.Name));
		}

		[Fact]
		public void Job26RallyOnAClanCityFromTheMapGathersTheTroopInTheAssaultInfo()
		{
			TestGame.Start();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.Alliance.SendRequestToAlliance(7, string.Empty);
			TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
			try
			{
				// Lagertha's rally: the map's rally button opens it, and the player's troop joins it in a slot bought with gold.
				TestGame.RunFramesUntil(() => CoreBase.Game.User.AssaultCount?.JoinCount == 1);
				CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
				TestGame.RunFramesUntil(() => !ViewSwitcher.Instance.IsSwitching);
				// The map asks for the sectors it lacks on its next second (act.kns): the taps wait for its answer, as a player's do.
				TestGame.RunFrames(21);
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				Ngui.gui.AssaultButton.Click();
				TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel?.GetType().Name == "AssaultDetailsPanel_v2" &&
					PanelManager.Instance.ActivePanel.GetChilds<AssaultDetailsBottomBlock>(true).Any(join => join.CanJoin) &&
					PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Count == 1 && !PanelManager.Instance.IsPanelOpening);
				// A party of hers that joins another rally counts nothing toward hers.
				AssaultDetailsListTopItem hers = Find<AssaultDetailsListTopItem>(PanelManager.Instance.ActivePanel);
				string need = hers.NeedUtintsToStart;
				Receive("{'e':'ass.pas','aid':'x26','pas':[" + Party("x26p1", 2, "Lagertha", 100) + "]}");
				TestGame.RunFrames(3);
				Assert.Equal(need, hers.NeedUtintsToStart);
				long money = CoreBase.Game.User.Money;
				long home = CoreBase.Game.User.CurrentCity.Units[UnitId.Warrior1].Count;
				Find<AssaultDetailsBottomBlock>(PanelManager.Instance.ActivePanel).Click();
				SendAllUnits(TestGame.Opened<WorldSendAssaultPanel>());
				Find<UnlockAssaultSlotContent>(TestGame.Opened<UnlockAssaultSlotDialog>()).BuyAndUse();
				TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel?.GetType().Name == "AssaultDetailsPanel_v2" &&
					PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Any(party => party.UserName == CoreBase.Game.User.Name) && hers.AssaultData.CurrentMarches == 2);
				Assert.Equal(money - 50, CoreBase.Game.User.Money);
				// Her rally's row follows its update: his troop and the slot he opened.
				Assert.Equal("[EE1A04]2[-]/2", hers.MarchesCount);
				Assert.Contains(hers.AssaultData.CurrentUnits + "[-]/", hers.UnitsCount);
				Assert.True(CoreBase.Game.User.CurrentCity.Units[UnitId.Warrior1].Count < home);

				// The player withdraws his troop: the units are home, and her row counts her party alone again.
				PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Single(party => party.UserName == CoreBase.Game.User.Name).RemoveMemberClick();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Units[UnitId.Warrior1].Count == home && hers.AssaultData.CurrentMarches == 1);
				Assert.Equal("[553615]1[-]/2", hers.MarchesCount);
				Assert.Equal("[553615]100[-]/500", hers.UnitsCount);
				// He joins again into the place he freed: no slot to open, no gold.
				AssaultDetailsBottomBlock join = Find<AssaultDetailsBottomBlock>(PanelManager.Instance.ActivePanel);
				TestGame.RunFramesUntil(() => join.CanJoin && !Server.BasePlugin.IsWaitCommand);
				join.Click();
				SendAllUnits(TestGame.Opened<WorldSendAssaultPanel>());
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand && (PanelManager.Instance.GetPanel<UnlockAssaultSlotDialog>() != null ||
					PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Any(party => party.UserName == CoreBase.Game.User.Name) && hers.AssaultData.CurrentMarches == 2));
				Assert.Null(PanelManager.Instance.GetPanel<UnlockAssaultSlotDialog>());
				Assert.Equal(money - 50, CoreBase.Game.User.Money);
				Assert.Equal("[EE1A04]2[-]/2", hers.MarchesCount);
				// Reopened, the details count his troop waiting in her city towards the start, as before.
				string needed = hers.NeedUtintsToStart;
				TestGame.CloseAll();
				Ngui.gui.AssaultButton.Click();
				TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel?.GetType().Name == "AssaultDetailsPanel_v2" &&
					PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Count == 2 && !Server.BasePlugin.IsWaitCommand);
				Assert.Equal(needed, Find<AssaultDetailsListTopItem>(PanelManager.Instance.ActivePanel).NeedUtintsToStart);
				PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Single(party => party.UserName == CoreBase.Game.User.Name).RemoveMemberClick();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Units[UnitId.Warrior1].Count == home);
				TestGame.CloseAll();

				// His own rally on Ivar's city, of the clan Varangians, called off: the troop is home and the rally gone.
				AssaultData assault = CreateRallyOnIvar(warriorsAlone: true);
				AssaultDetailsListTopItem rally = Find<AssaultDetailsListTopItem>(PanelManager.Instance.ActivePanel);
				Assert.Equal("[VAR] Ivar", rally.TargetName);
				Assert.Equal("[JOM] " + CoreBase.Game.User.Name, rally.CreatorName);
				// Lagertha joins it: her troop waits in his city, among the military block's teams, within the rally's maximum.
				Assert.Contains(CoreBase.Game.User.CurrentCity.DefenceMarch.Values, team => team.AssaultId == assault.Id && team.User.Name == "Lagertha");
				Assert.InRange(assault.CurrentUnits, 1, assault.MaxUnits);
				// Her 30 count towards its start with his 70 warriors: 20 more make the 120 (60 % of 200).
				Assert.Equal("[b][8E0802]20[-][/b]", rally.NeedUtintsToStart);
				Find<AssaultDetailsListTopItem>(PanelManager.Instance.ActivePanel).CancelClick();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Units[UnitId.Warrior1].Count == home && !CoreBase.Game.User.CurrentCity.Assault.ContainsKey(assault.Id));
				Assert.DoesNotContain(CoreBase.Game.User.CurrentCity.DefenceMarch.Values, team => team.AssaultId == assault.Id);

				// Another one, set off: its troop marches on Ivar, and when the march is over, so is the rally.
				assault = CreateRallyOnIvar();
				AssaultDetailsListTopItem top = Find<AssaultDetailsListTopItem>(PanelManager.Instance.ActivePanel);
				// He takes Lagertha's troop out of it: her team leaves his city, and the rally lists his party alone.
				PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Single(party => party.UserName == "Lagertha").RemoveMemberClick();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Count == 1 && !Server.BasePlugin.IsWaitCommand);
				Assert.DoesNotContain(CoreBase.Game.User.CurrentCity.DefenceMarch.Values, team => team.AssaultId == assault.Id);
				// Short of its maximum, it is set off from the start dialog, as its start info tells.
				TestGame.RunFramesUntil(() => top.CanStart);
				Assert.Equal(Language.OnslaughtMoreDetailed_Dialog.AvailableStormIncompleteStructure, top.StartInfo);
				top.StartClick();
				AssaultStartDialog start = TestGame.Opened<AssaultStartDialog>();
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				Find<AssaultStartControl>(start).StartClick();
				TestGame.RunFramesUntil(() => top.IsAttackStarted && CoreBase.Game.User.CurrentCity.March.ContainsKey(assault.Key ?? ""));
				Assert.Equal(MarchType.AssaultCreatorAttack, CoreBase.Game.User.CurrentCity.March[assault.Key].Type);
				top.SpeedClick();
				TestGame.Opened<MarchSpeedupPanel>().GetChilds<ResourceItem>(true).Single(item => item.Item.Id == 5).Use();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Units[UnitId.Warrior1].Count == home && !CoreBase.Game.User.CurrentCity.Assault.ContainsKey(assault.Id));
			}
			finally
			{
				BackToTheCity();
				CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
				TestGame.RunFramesUntil(() => !CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
			}
		}

		[Fact]
		public void Job23To26BuildingScreensOpenNothingWithoutTheirBuilding()
		{
			TestGame.Start();
			var openers = new Dictionary<BuildingType, System.Action> { { BuildingType.CommandCenter, PanelManager.OpenMarchPanel },
				{ BuildingType.Watchtower, () => PanelManager.OpenSentinelPanel(LocationType.Wood) }, { BuildingType.Embassy, () => PanelManager.OpenEmbassyPanel() }, { BuildingType.MilitaryBlock, () => PanelManager.OpenAssaultInfo() } };
			foreach (var opener in openers)
			{
				Receive("{'e':'bld.del','cid':1,'bld':[{'bkk':'" + (int)opener.Key + "'}]}");
				opener.Value();
				TestGame.RunFrames(5);
				Assert.Equal(0, PanelManager.Instance.GetPanelsCount());
				// Once the building stands, the same opener shows its screen.
				AddBuilding(opener.Key);
				opener.Value();
				Assert.Equal(opener.Key, TestGame.Opened<BuildingPanel>().GetBuildingType());
				TestGame.CloseAll();
			}
		}

		[Fact]
		public void Job27TopLevelLairShowsThreeRewardsAndTheRestBehindMore()
		{
			TestGame.Start();
			try
			{
				// The lair Fafnir near the player's city holds five rewards.
				WorldMonsterDenLocationMaterialsBlock rewards = Find<WorldMonsterDenLocationMaterialsBlock>(TapOnTheMap("Location125_90"));
				Assert.Equal(3, rewards.GetChilds<MonsterItem>().Count);
				Assert.Equal("+2", rewards.MoreCount);
				rewards.MoreClick();
				TestGame.Opened<BossLairInfoDialog>();

			}
			finally
			{
				BackToTheCity();
			}
		}

		[Fact]
		public void Job27HeroSentOnTheCompetitionsMonsterHitsItAndMailsTheReport()
		{
			TestGame.Start();
			CityData city = CoreBase.Game.User.CurrentCity;
			ReportMailData report = null;
			ParameterHandler<MailReportEventData> mailAdded = mail => report = mail.List.Single();
			CoreBase.Server.Mail.MailAdd += mailAdded;
			try
			{
				// The troll of the state's running monster competition stands near the player's city.
				WorldMonsterLocationAttackButtonsBlock attack = Find<WorldMonsterLocationAttackButtonsBlock>(TapOnTheMap("Location119_86"));
				Assert.Equal("[FFE49C]2[-]", attack.HitSimpleEnergy);
				double health = DataHelper.GetLocationData(new Point(119, 86, 1)).Data.MonsterHealth;
				attack.SimpleAttack();
				MarchData march = null;
				TestGame.RunFramesUntil(() => (march = city.March.Values.FirstOrDefault(m => m.Type == MarchType.HeroMonster)) != null);
				Assert.Equal(HeroStateType.Attack, city.Hero.State);

				// The march ends (sped up with an item): the troll is hit and the report comes.
				CoreBase.Server.March.Speedup(city.Id, march.Key, 5, false);
				TestGame.RunFramesUntil(() => report != null && city.Hero.State == HeroStateType.Free);
				Assert.Equal(MailType.HeroMissionMonster, report.Type);
				// The troll on the map has lost what the report says the hit did.
				Assert.True(report.Monster.Damage > 0);
				TestGame.RunFramesUntil(() => DataHelper.GetLocationData(new Point(119, 86, 1)).Data.MonsterHealth == health - report.Monster.Damage);
			}
			finally
			{
				CoreBase.Server.Mail.MailAdd -= mailAdded;
				BackToTheCity();
			}
		}

		[Fact]
		public void Job28ShieldScanOfACityBringsTheReportOfItsPeaceTreaty()
		{
			TestGame.Start();
			long money = CoreBase.Game.User.Money;
			try
			{
				// Ivar's city is under a peace treaty; its dialog's shield block opens the scan.
				Find<WorldDefenceInfoBlock>(TapOnTheMap("Location117_75")).ScanButtonClicked();
				ScanShieldContent content = Find<ScanShieldContent>(TestGame.Opened<ScanShieldDialog>());
				Assert.Equal(Language.ScannerSchild.YouCanFindOutWhenPeaceTreatyTownExpires, content.Text);
				content.ScanClick();
				Assert.False(PanelManager.Instance.ActivePanel is ScanShieldDialog);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.Money < money);
			}
			finally
			{
				BackToTheCity();
			}

			// The guard's report waits in the reports: the treaty began two days before it ends.
			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			panel.Tabs.SetSelectedIndex(1, false);
			TestGame.RunFramesUntil(() => panel.GetChilds<ReportMailListItem>(true).Any(item => item.ReportMail.Type == MailType.CityShield));
			panel.GetChilds<ReportMailListItem>(true).First(item => item.ReportMail.Type == MailType.CityShield).Click();
			TestGame.RunFramesUntil(() => panel.GetChilds<ReportCityShieldScanBlock>(true).Any());
			ReportCityShieldScanBlock report = panel.GetChilds<ReportCityShieldScanBlock>(true).Single();
			Assert.Equal(Language.ScannerSchild.SuccessFulBriberyOfGuard_TimePeaceTreatyWillEnd, report.ShieldEstimatedTitle);
			System.DateTime end = System.DateTime.ParseExact(report.ShieldEstimatedTime, "HH:mm dd/MM/yyyy", null);
			Assert.Equal(end.AddDays(-2), System.DateTime.ParseExact(report.ShieldStartTime, "HH:mm dd/MM/yyyy", null));
			TestGame.CloseAll();
		}

		[Fact]
		public void Job28SpyUnderThePlayersPeaceTreatyAsksToEndItFirst()
		{
			TestGame.Start();
			Receive("{'e':'bst.add','bst':[{'bid':" + (int)BoostType.NonAggression + ",'t':3600,'s':3600}]}");
			try
			{
				TapOnTheMap("Location117_75").GetChilds<WorldEnemyUserButtonBlock>(true)[0].RightClick();
				SendAllUnits(TestGame.Opened<WorldSendUnitsPanelWithBonuses>());
				DeactivateDefenceElements treaty = Find<DeactivateDefenceElements>(TestGame.Opened<DeactivateDefenceDialog>());
				Assert.Equal(Language.Message.TimeOfOperationOfPeaceTreaty, treaty.TimeToEndText);
				Assert.False(string.IsNullOrEmpty(treaty.TimeText));
				Assert.Equal(Language.Common.Yes, treaty.YesButtonText);

				// A rally asks first as well, and its Yes sends it on: the rally gathers (called off again).
				treaty.NoClick();
				BackToTheCity();
				CoreBase.Server.Alliance.SendRequestToAlliance(7, string.Empty);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
				CreateRallyOnIvar(underTreaty: true);
				Find<AssaultDetailsListTopItem>(PanelManager.Instance.ActivePanel).CancelClick();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Assault.Count == 0 && !Server.BasePlugin.IsWaitCommand);
			}
			finally
			{
				Receive("{'e':'bst.del','bst':[{'bid':" + (int)BoostType.NonAggression + "}]}");
				LeaveTheClan();
			}
		}

		[Fact]
		public void Job29MovingTheCityWithAClanAsksFirstAndYesMoves()
		{
			TestGame.Start();
			int teleport = DataHelper.GetItemInfoForTeleportCategory(ItemType.TeleportPrize, TeleportCategory.Default).Id;
			long teleports = DataHelper.GetUserItem(teleport).Count;
			long money = CoreBase.Game.User.Money;
			try
			{
				// The bookmarked empty cell stays on the map; its dialog moves the city there with the teleport, which is used up.
				CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
				KingdomView_v2.ShowLocation(CoreBase.Game.User.CurrentCity.Point);
				KingdomLocation meadow = null;
				TestGame.RunFramesUntil(() => (meadow = UnityEngine.GameObject.Find("Location122_81")?.GetComponent<KingdomLocation>()) != null);
				// Lagertha's troop reinforcing the city keeps it where it is: the move shows its conditions, until the embassy sends the troop back.
				var defence = CoreBase.Game.User.CurrentCity.DefenceMarch;
				meadow.OnClick();
				Find<WorldCityEmptyDescriptionBlock>(TestGame.Opened<WorldLocationDialog>()).Use();
				TestGame.Opened<CityRelocationConditionsDialog>();
				TestGame.CloseAll();
				PanelManager.OpenEmbassyPanel();
				TestGame.Opened<BuildingPanel>().GetTabByIndex(1).GetChilds<EmbassyClassListItem>(true).Single(listed => listed.NameValue == "Lagertha").Click();
				Find<EmbassySendBackButton>(TestGame.Opened<EmbassyReinforceDetailPanel>()).Click();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => !defence.ContainsKey("l1"));
				TestGame.CloseAll();
				// The other tests' troops go too.
				foreach (string other in defence.Keys.ToList())
				{
					Receive("{'e':'def.del','cid':1,'def':[{'dkk':'" + other + "'}]}");
				}
				meadow.OnClick();
				Assert.Equal("100", Find<WorldCityEmptyDescriptionBlock>(TestGame.Opened<WorldLocationDialog>()).Price);
				Find<WorldCityEmptyDescriptionBlock>(TestGame.Opened<WorldLocationDialog>()).Use();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Point == new Point(122, 81, 1));
				Assert.Equal(teleports - 1, DataHelper.GetUserItem(teleport)?.Count ?? 0);
				// The map shows the city at its new place, and the place it left empty.
				TestGame.RunFramesUntil(() => CoreBase.Game.User.WorldLocations.TryGetValue(new Point(122, 81, 1), out WorldLocationData cell) && cell.Data.Type == LocationType.User);
				Assert.False(CoreBase.Game.User.WorldLocations.ContainsKey(new Point(120, 80, 1)));
			}
			finally
			{
				// Without the item, the move back costs the framing certificate's gold.
				CoreBase.Server.City.ReplaceCity(CoreBase.Game.User.CurrentCityId, 120, 80, true, false);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Point == new Point(120, 80, 1));
				BackToTheCity();
			}
			Assert.Equal(money - DataHelper.GetItemInfoForTeleportCategory(ItemType.FramingCertificate, TeleportCategory.Default).RealMoney, CoreBase.Game.User.Money);

			bool moved = false;
			PanelManager.OpenMoveCityWithAllianceDialog(() => moved = true);

			MoveCityWithAllianceDialog dialog = TestGame.Opened<MoveCityWithAllianceDialog>();
			Assert.Equal(Language.Message.Attention, dialog.CaptionControl.Text);
			Assert.False(moved);
			dialog.Content.YesClick();
			Assert.True(moved);
		}

		[Fact]
		public void Job29EmptyCellOfAnotherKingdomNamesItsTeleporters()
		{
			TestGame.Start();
			Receive("{'e':'wld.knd','knd':[{'kid':1,'x':0,'y':0,'n':'Midgard','sid':1,'cts':2,'wid':1},{'kid':-5,'x':1,'y':0,'n':'Jotunheim','wid':1},{'kid':2,'x':0,'y':1,'n':'Asgard','wid':1},{'kid':3,'x':1,'y':1,'n':'Alfheim','wid':1}]}");
			try
			{
				// A newbie's cell of a kingdom out of the battle offers the newbie teleport, whose info names it.
				Find<WorldKingdomsBattleBlock>(CellOf(3)).ImageClick();
				WorldItemInfoControl info = Find<WorldItemInfoControl>(TestGame.Opened<WorldItemInfoDialog>());
				Assert.Contains(Language.Items.Name[11].Value, info.Text);
				info.CloseBtnClick();
				// Out of a clan the kingdoms battle teleporter is named as the clan members'; in one, it is offered.
				WorldKingdomsBattleAllianceBlock clans = Find<WorldKingdomsBattleAllianceBlock>(CellOf(2));
				Assert.Contains(Language.Items.Name[19].Value, clans.Text);
				// Its clans button opens the clan screen at its founding tab.
				clans.AlliancesBtnClick();
				Assert.Equal(1, TestGame.Opened<AlliancePanel>().GetChild<TabControl>().SelectedIndex);
				// The throne kingdom's cell, while its activator runs, names the throne teleporter, and its dialog closes.
				Receive("{'e':'cmp.add','cmp':[{'tid':4601,'ctp':" + (int)CompetitionsType.KingdomThroneActivator + ",'st':" + (int)CompetitionStatus.Started + ",'t':3600}]}");
				WorldLocationDialog throne = CellOf(-5);
				Receive("{'e':'cmp.del','tid':4601}");
				string teleporter = Language.Items.Name[417].Value;
				Assert.NotEmpty(teleporter);
				Assert.Contains(teleporter, Find<WorldKingdomsBattleAllianceBlock>(throne).Text);
				Find<LocationCaptionControl>(throne).CloseClick();
				TestGame.RunFramesUntil(() => PanelManager.Instance.GetPanelsCount() == 0 && !PanelManager.Instance.IsPanelOpening);
				CoreBase.Server.Alliance.SendRequestToAlliance(7, string.Empty);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
				WorldKingdomsBattleBlock battle = CellOf(2).GetChilds<WorldKingdomsBattleBlock>(true).Single();
				Assert.Equal("item_19", battle.Image.name);
				Assert.Equal("100", battle.Price);
				Assert.Equal(Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x0", battle.Count);
				// Its BuyAndUse asks first, and Yes moves the city into the kingdom (act.ctb) for the teleporter's gold, once no
				// troop stands in it.
				Receive("{'e':'def.del','cid':1,'def':[" + Lagertha + "]}");
				long money = CoreBase.Game.User.Money;
				battle.BuyAndUse();
				// The player holds no item 19: the move is paid for ("m":true).
				Assert.Matches("act\\.ctb\"[^\\]]*\"m\":true", TestGame.Logged(Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick, "> [{\"e\":\"act.ctb\""));
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Point.Equals(new Point(257, 514, 2)) && !Server.BasePlugin.IsWaitCommand);
				Assert.Equal(money - 100, CoreBase.Game.User.Money);
			}
			finally
			{
				CoreBase.Server.City.ReplaceKingdomCity(1, 120, 80, 1);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Point.Equals(new Point(120, 80, 1)) && !Server.BasePlugin.IsWaitCommand);
				Receive("{'e':'def.add','cid':1,'def':[" + Lagertha + "]}");
				LeaveTheClan();
			}
		}

		// Lagertha's troop in the player's city, as the state has it.
		private const string Lagertha = "{'dkk':'l1','usr':{'uid':2,'fid':2,'fn':'Lagertha','ph':'2','pwr':900,'aln':{'aid':7,'n':'Jomsvikings','t':'JOM','rid':1}},'unt':[{'uid':1,'t':40,'s':40}]}";

		private static WorldLocationDialog CellOf(int kingdomId)
		{
			TestGame.CloseAll();
			CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
			// A touch reaches the map once it is the view and its screen change has ended (the cells of an earlier visit stand before).
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.World && !ViewSwitcher.Instance.IsSwitching && Ngui.gui.Common.ChangeScreenState == 0);
			KingdomView_v2.ShowLocation(new Point(257, 514, kingdomId));
			// The map asks for the sectors it lacks on its next second; their answer (wld.upd) names this cell empty, which nulls an
			// open dialog's location (PanelData.SectorReceivedHandler) and so closes it (WorldLocationDialog.Initialize): the tap
			// waits for the map to have them, as a player's does.
			TestGame.RunFrames(21);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			KingdomLocation cell = null;
			// The empty cell hides itself; a touch on the terrain there reaches it.
			TestGame.RunFramesUntil(() => (cell = KingdomView_v2.Instance.GetComponentsInChildren<KingdomLocation>(true).FirstOrDefault(location => location.name == "Location257_514" && location.Point.Z == kingdomId)) != null);
			cell.OnClick();
			return TestGame.Opened<WorldLocationDialog>();
		}

		[Fact]
		public void Job30BookmarkSavedOnTheMapIsListedInTheBookmarksAndRemoved()
		{
			TestGame.Start();
			var fafnir = new Point(125, 90, 1);
			try
			{
				Find<LocationCaptionControl>(TapOnTheMap("Location125_90")).BookmarkClick();
				LocationEditBookmarkBlock edit = Find<LocationEditBookmarkBlock>(TestGame.Opened<WorldLocationEditBookmarkDialog>());
				Assert.False(edit.CanRemove);
				edit.Comment = "lair";
				edit.SaveClick();
				TestGame.RunFramesUntil(() => DataHelper.GetBookmark(fafnir) != null);
				Assert.Equal("lair", DataHelper.GetBookmark(fafnir).Description);

				Ngui.gui.UpPanel.ShowBookmarksPanel();
				BookmarksPanel panel = TestGame.Opened<BookmarksPanel>();
				Assert.Contains(panel.GetChilds<WorldLocationTextBlock>(true), item => item.Text == "Fafnir (1: 125, 90)");
				TestGame.CloseAll();

				// Past the limit, the additional bookmark bought and used makes room for the wood field's.
				var wood = new Point(118, 82, 1);
				Receive("{'e':'bkq.upd','bq':" + CoreBase.Game.User.Bookmarks.Count + "}");
				long money = CoreBase.Game.User.Money;
				Find<LocationCaptionControl>(TapOnTheMap("Location118_82")).BookmarkClick();
				Find<LocationEditBookmarkBlock>(TestGame.Opened<WorldLocationEditBookmarkDialog>()).SaveClick();
				Find<MoreBookmarksContent>(TestGame.Opened<MoreBookmarksDialog>()).BuyAndUse();
				TestGame.RunFramesUntil(() => CoreBase.Game.User.BookmarkQuantity > CoreBase.Game.User.Bookmarks.Count && !Server.BasePlugin.IsWaitCommand);
				Assert.True(CoreBase.Game.User.Money < money);
				Find<LocationCaptionControl>(TestGame.Opened<WorldLocationDialog>()).BookmarkClick();
				Find<LocationEditBookmarkBlock>(TestGame.Opened<WorldLocationEditBookmarkDialog>()).SaveClick();
				TestGame.RunFramesUntil(() => DataHelper.GetBookmark(wood) != null);
				CoreBase.Server.User.RemoveBookmark(DataHelper.GetBookmark(wood).Key);
				TestGame.RunFramesUntil(() => DataHelper.GetBookmark(wood) == null);
				TestGame.CloseAll();

				// The bookmarked lair's caption opens the bookmark again, now with its removal.
				Find<LocationCaptionControl>(TapOnTheMap("Location125_90")).BookmarkClick();
				edit = Find<LocationEditBookmarkBlock>(TestGame.Opened<WorldLocationEditBookmarkDialog>());
				Assert.True(edit.CanRemove);
				edit.RemoveClick();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				TestGame.RunFramesUntil(() => DataHelper.GetBookmark(fafnir) == null);
			}
			finally
			{
				BackToTheCity();
			}
		}

		[Fact]
		public void Job31ThronePanelShowsWhoHoldsTheThrone()
		{
			TestGame.Start();
			Receive("{'e':'wld.knd','knd':[{'kid':1,'x':0,'y':0,'n':'Midgard','sid':1,'cts':2,'wid':1},{'kid':-5,'x':1,'y':0,'n':'Jotunheim','wid':1}]}");
			Receive("{'e':'lcn.upd','cs':[{'lid':" + (int)LocationType.ThroneBuilding + ",'lx':256,'ly':512,'kid':-5,'sid':" + (int)WonderLocationState.CapturedByAlliance + ",'usr':{'uid':1,'fn':'Viking'}}]}");
			PanelManager.ShowWorldThronePanel(null);

			WorldThronePanel panel = TestGame.Opened<WorldThronePanel>();
			ThroneInfoBlock info = Find<ThroneInfoBlock>(panel);
			Assert.Equal(Language.EmperorKingdom.Status_CapturedByYou, info.Status);
			Assert.Equal(Language.EmperorKingdom.YouCapturedThroneJotunheim, info.UserText);
			// The emperors of the past, from the server.
			TestGame.RunFramesUntil(() => panel.GetChilds<ThroneBattleWinnersInfoAllWinnersItemControl>(true).Count(winner => winner.Nickname != null) == 2);
			Assert.Equal(new[] { "[VAR] Ivar", "[JOM] Lagertha" }, panel.GetChilds<ThroneBattleWinnersInfoAllWinnersItemControl>(true).Select(winner => winner.Nickname));
			// Each held it for his reign's days.
			Assert.Equal(new[] { "2" + Language.Common.Timer_Day, "1" + Language.Common.Timer_Day }, panel.GetChilds<ThroneBattleWinnersInfoAllWinnersItemControl>(true).Select(winner => winner.Time.Split(' ')[0]));
			TestGame.CloseAll();

			// The emperor's presents (his dignity's presents button), on a stand-in of his own whose current emperor he is: the
			// armors of his reign are listed.
			try
			{
				TestGame.LogInTo(state => state.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 }, { \"qid\": 974 } ]")
					.Replace("\"throneWinners\": [", "\"throneWinners\": [ { \"x\": 256, \"y\": 512, \"lid\": 47, \"t\": 1767225600, \"cd\": 172800, \"ie\": false, \"usr\": { \"uid\": 1, \"fn\": \"Viking\" } },"));
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				TestGame.CloseAll();
				// The new game's kingdoms (act.knd, sent as it starts) are in before the presents show the throne kingdom's wonder.
				TestGame.RunFramesUntil(() => DataHelper.ThroneKingdom != null && !Server.BasePlugin.IsWaitCommand);
				PanelManager.OpenThroneBattleWinners(2);
				TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel?.GetChilds<ThroneEmperorArmorElement>(true).Count == 2);
				DynamicPanel presents = PanelManager.Instance.ActivePanel;
				// The host refuses the take before an armor is chosen, and the button stays.
				Assert.Contains("nothing taps: its button is disabled (CanTakeItem=False)", TestGame.Typed("tap ThroneEmperorGetItemButton#0.Click"));
				Assert.True(Find<ThroneEmperorGetItemButton>(presents).Visible);
				// The second one chosen is the one asked for.
				presents.GetChilds<ThroneEmperorArmorElement>(true)[1].ItemClick();
				Assert.NotEmpty(TestGame.Opened<ThroneEmperorArmorInformationDialog>().GetChilds<ThroneEmperorArmorInformationHint>(true));
				Find<ThroneEmperorArmorInformationButtons>(TestGame.Opened<ThroneEmperorArmorInformationDialog>()).RedBtnClick();
				TestGame.RunFrames(3);
				int armors = CoreBase.Game.User.Armor.Values.Count(armor => armor.Id == 2);
				Assert.Contains("> [{\"e\":\"act.cwt\",\"aid\":2,", TestGame.Logged(Find<ThroneEmperorGetItemButton>(presents).Click, "> [{\"e\":\"act.cwt\""));
				// The button is gone once tapped; the armor comes and the set is taken.
				Assert.False(Find<ThroneEmperorGetItemButton>(presents).Visible);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.Armor.Values.Count(armor => armor.Id == 2) == armors + 1 && !Server.BasePlugin.IsWaitCommand);
				Assert.True(presents.GetChilds<ThroneEmperorArmorElement>(true)[1].ArmorData.IsTaken);
				// Taken, the presents read as view-only, and another armor's information offers no take.
				Assert.Equal(Language.EmperorKingdom.InformationTabGifts_Text4, Find<ThroneEmperorArmorsBlock>(presents).Caption);
				presents.GetChilds<ThroneEmperorArmorElement>(true)[0].ItemClick();
				Assert.Empty(TestGame.Opened<ThroneEmperorArmorInformationDialog>().GetChilds<ThroneEmperorArmorInformationHint>(true));
			}
			finally
			{
				TestGame.Start();
			}
		}

		[Fact]
		public void Job32DecreeGivenToAKingdomClosesItsDialogsAndCountsForItsPlayers()
		{
			TestGame.Start();
			Receive("{'e':'wld.knd','knd':[{'kid':1,'x':0,'y':0,'n':'Midgard','sid':1,'cts':2,'wid':1},{'kid':-5,'x':1,'y':0,'n':'Jotunheim','wid':1}]}");
			// The kingdom dialog's decree button: the decree chosen and confirmed, its confirmation and list close.
			PanelManager.ShowThroneDignitySelectPanel(new EffectDignityTarget(1));
			DynamicPanel decrees = TestGame.Opened<ThroneDignitySelectPanel>();
			TestGame.RunFramesUntil(() => decrees.GetChilds<ThroneDignityItem>(true).Count == 2);
			decrees.GetChilds<ThroneDignityItem>(true)[0].DetailsClick();
			Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
			TestGame.RunFramesUntil(() => !PanelManager.Instance.IsPanelOpening);
			Assert.Equal(0, PanelManager.Instance.GetPanelsCount());

			// The player's kingdom given the Blessing of Odin: its production counts among his bonuses.
			Receive("{'e':'ndgn.add','did':[1]}");
			Assert.Equal(10f, DataHelper.GetDignityBonusValue(EffectBonusType.Production));
			Receive("{'e':'ndgn.del','did':[1]}");
			Assert.Equal(0f, DataHelper.GetDignityBonusValue(EffectBonusType.Production));
		}

		[Fact]
		public void Job32TheLeaderOfTheClanThatTookTheWonderGivesTheTitlesLeft()
		{
			TestGame.Start();
			try
			{
				TakeTheWonderWithANewClan();
				// The player leads the clan holding the wonder, as the title button of a city's dialog asks; it opens the list of
				// the server's titles nobody holds.
				Assert.Equal(CoreBase.Game.User.Alliance.Id, CoreBase.Game.User.WonderState.AllianceId);
				Assert.True(CoreBase.Game.User.IsAllianceLeaderOrRang4);
				TapOnTheMap("Location126_84").GetChilds<WorldEnemyUserButtonBlock>(true)[0].DignityClick();
				DignitySelectPanel panel = TestGame.Opened<DignitySelectPanel>();
				WorldLocationData lagertha = panel.Data.WorldLocation;
				TestGame.RunFramesUntil(() => panel.GetChilds<DignityListItem>(true).Count == 2);
				Assert.Equal(new[] { "Skald", "Berserker" }, panel.GetChilds<DignityListItem>(true).Select(item => item.Name));
				panel.GetChilds<DignityListItem>(true)[1].Click();
				Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
				// The title given, the alert and the list close, back to her city's dialog.
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand && PanelManager.Instance.ActivePanel is WorldLocationDialog);
				// Her city on the map shows it.
				TestGame.RunFramesUntil(() => CoreBase.Game.User.WorldLocations[new Point(126, 84, 1)].Data.DignityLeftTime > 0);

				// Berserker given, only Skald is left to give.
				TestGame.CloseAll();
				PanelManager.ShowDignitySelectPanel(lagertha);
				panel = TestGame.Opened<DignitySelectPanel>();
				TestGame.RunFramesUntil(() => panel.GetChilds<DignityListItem>(true).Count == 1);
				Assert.Equal("Skald", panel.GetChilds<DignityListItem>(true)[0].Name);
				Assert.Empty(panel.GetChilds<NoBlock>(true));

				Receive("{'e':'dgu.add','dgn':[]}");
				Assert.Empty(panel.GetChilds<DignityListItem>(true));
				Assert.Single(panel.GetChilds<NoBlock>(true));
			}
			finally
			{
				BackToTheCity();
				LeaveTheClan();
			}
		}

		[Fact]
		public void Job33WonderPanelShowsTheClanHoldingThePlaceOfPower()
		{
			TestGame.Start();
			Receive("{'e':'lcn.upd','cs':[{'lid':" + (int)LocationType.WonderMonument + ",'lx':256,'ly':512,'kid':1," +
				"'usr':{'uid':2,'fn':'Lagertha','aln':{'aid':19,'n':'Shieldmaidens','t':'SHW'},'lcn':{'lid':3,'lx':126,'ly':84,'kid':1}}}]}");
			PanelManager.ShowWorldWonderPanel(null);

			WonderCaptureStatusControl status = Find<WonderCaptureStatusControl>(TestGame.Opened<WorldWonderPanel>());
			Assert.False(status.InfoVisible);
			Assert.Equal("[SHW] Shieldmaidens", status.Alliance);
			Assert.Equal(126, status.PositionX);
			TestGame.CloseAll();
			try
			{
				// Taken by the player's new clan: the wonder's dialog (as the map opens it) is his clan's, and its panel shows its
				// holder and its troops (Ivar's defenders were beaten).
				TakeTheWonderWithANewClan();
				PanelManager.ShowWorldWonderDialog(CoreBase.Game.User.WorldLocations[new Point(256, 512, 1)]);
				WorldWonderLocationDialog dialog = TestGame.Opened<WorldWonderLocationDialog>();
				TestGame.RunFramesUntil(() => dialog.GetChilds<WonderInfoControl>(true).Count == 1);
				dialog.GetChilds<WonderInfoControl>(true)[0].InfoClick();
				WorldWonderPanel panel = TestGame.Opened<WorldWonderPanel>();
				Assert.Equal("[DAN] Danes", Find<WonderCaptureStatusControl>(panel).Alliance);
				panel.GetChild<TabControl>().SetSelectedIndex(1, false);
				EmbassyClassListContent troops = Find<EmbassyClassListContent>(panel);
				TestGame.RunFramesUntil(() => troops.GetChilds<NoBlock>(true).Any(none => none.Visible));
				Assert.Empty(troops.GetChilds<WonderCommonUnitsContent>(true));
			}
			finally
			{
				LeaveTheClan();
			}
		}

		/// <summary>A rally of the player on Ivar's city, from the map, with all his troop or its warriors alone (under his peace treaty, agreeing to end it); its details are open.</summary>
		private static AssaultData CreateRallyOnIvar(bool underTreaty = false, bool warriorsAlone = false)
		{
			// Ivar's city: the rally asks for its start time, then its troop.
			TapOnTheMap("Location117_75").GetChilds<WorldEnemyUserButtonBlock>(true)[0].CenterClick();
			Find<AlertContentElements>(TestGame.Opened<AlertDialog>()).YesClick();
			// Its content is internal: tapped as the host taps a binding.
			DynamicControl time = TestGame.Opened<SelectAssaultStartTimePanel>().GetChilds<DynamicControl>(true).Single(c => c.GetType().Name == "SelectAssaultStartTimeContent");
			time.GetType().GetMethod("AssaultClick").Invoke(time, null);
			SendAllUnits(TestGame.Opened<WorldSendAssaultPanel>(), warriorsAlone);
			if (underTreaty)
			{
				Find<DeactivateDefenceElements>(TestGame.Opened<DeactivateDefenceDialog>()).YesClick();
			}
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel?.GetType().Name == "AssaultDetailsPanel_v2" &&
				PanelManager.Instance.ActivePanel.GetChilds<AssaultPartyListItem>(true).Count == 2);
			// The send screen closes the panels below the new one some frames later.
			TestGame.RunFrames(10);
			return PanelManager.Instance.ActivePanel.Data.Get<AssaultData>("AssaultData");
		}

		private static void SendAllUnits(DynamicPanel panel, bool warriorsAlone = false)
		{
			WorldSendBlock send = Find<WorldSendBlock>(panel);
			send.ChooseAllClick();
			if (warriorsAlone)
			{
				panel.GetChilds<WorldSendUnitItem>(true).Single(item => item.Unit.Id == UnitId.Archer1).UnselectAll();
			}
			TestGame.RunFramesUntil(() => !send.SendButtonDisabled && !Server.BasePlugin.IsWaitCommand);
			send.SendClick();
		}

		/// <summary>Switches to the world map, looks at the player's city (as the HUD's city button does) and taps the location object of the name.</summary>
		internal static WorldLocationDialog TapOnTheMap(string name)
		{
			CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
			KingdomView_v2.ShowLocation(CoreBase.Game.User.CurrentCity.Point);
			KingdomLocation location = null;
			TestGame.RunFramesUntil(() => (location = UnityEngine.GameObject.Find(name)?.GetComponent<KingdomLocation>())?.LocationData != null);
			location.OnClick();
			return TestGame.Opened<WorldLocationDialog>();
		}

		/// <summary>The player founds a clan and attacks the kingdom's wonder; the march, sped up, wins it for his clan.</summary>
		private static void TakeTheWonderWithANewClan()
		{
			var wonder = new Point(256, 512, 1);
			CoreBase.Server.Alliance.CreateAlliance("Danes", "DAN", string.Empty, string.Empty, string.Empty);
			TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance() && CoreBase.Game.User.IsAllianceLeaderOrRang4 && !Server.BasePlugin.IsWaitCommand);
			var marches = CoreBase.Game.User.CurrentCity.March;
			CoreBase.Server.March.Send(1, MarchType.Attack, wonder, new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
			TestGame.RunFramesUntil(() => marches.Values.Any(sent => sent.Location.Point.Equals(wonder)));
			PanelManager.ShowMarchSpeedup(CoreBase.Game.User.CurrentCityId, marches.Values.First(sent => sent.Location.Point.Equals(wonder)).Key);
			TestGame.Opened<MarchSpeedupPanel>().GetChilds<ResourceItem>(true).Single(item => item.Item.Id == 5).Use();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.WonderState?.AllianceId == CoreBase.Game.User.Alliance.Id && !marches.Values.Any(sent => sent.Location.Point.Equals(wonder)));
			TestGame.CloseAll();
		}

		private static void LeaveTheClan()
		{
			BackToTheCity();
			CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
			TestGame.RunFramesUntil(() => !CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
		}

		internal static void BackToTheCity()
		{
			TestGame.CloseAll();
			CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
			TestGame.RunFramesUntil(() => !ViewSwitcher.Instance.IsSwitching);
		}

		private static WorldLocationData Location(string json)
		{
			var data = new LocationData(SimpleJson.JSON.Parse(json.Replace('\'', '"')));
			return new WorldLocationData(data.Point, data);
		}

		private static string Defence(string key, string name, string assaultId)
		{
			string assault = assaultId == null ? "" : "'asid':'" + assaultId + "',";
			return "{'dkk':'" + key + "'," + assault + "'usr':{'uid':2,'fn':'" + name + "','pwr':900},'unt':[{'uid':1,'t':30,'s':30}]}";
		}

		private static string Party(string key, int userId, string name, int created)
		{
			return "{'mid':'" + key + "','cts':" + created + ",'usr':{'uid':" + userId + ",'fn':'" + name + "'},'unt':[{'uid':1,'t':10,'s':10}]}";
		}

		private static void AddBuilding(BuildingType type)
		{
			Receive("{'e':'bld.add','cid':1,'bld':[{'bid':" + (int)type + ",'bkk':'" + (int)type + "','l':1,'pid':" + (int)type + "}]}");
		}

		/// <summary>Waits (the stand-in's timers tick each second) until the march is home and its units back in the city.</summary>
		private static void WaitUntilHome(string marchKey)
		{
			var marches = CoreBase.Game.User.CurrentCity.March;
			for (int frame = 0; frame < 2000 && marches.ContainsKey(marchKey); frame++)
			{
				TestGame.RunFrames(1);
				System.Threading.Thread.Sleep(5);
			}
			Assert.False(marches.ContainsKey(marchKey));
		}

		private static T Find<T>(DynamicControl control) where T : DynamicControl
		{
			return control.GetChilds<T>(true)[0];
		}

		private static void Receive(string json)
		{
			TestGame.Receive(json.Replace('\'', '"'));
		}
	}
}
