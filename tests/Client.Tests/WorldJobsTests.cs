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
				WorldLocationDialog dialog = TapOnTheMap("Location126_84");
				Assert.Equal(LocationType.City, dialog.Data.WorldLocation.Data.Type);
				Assert.Equal("[JOM] Lagertha", Find<LocationCaptionControl>(dialog).Text);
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
			TestGame.RunFramesUntil(() => CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(1));
			PanelManager.ShowKingdomLocationDialog(CoreBase.Game.KingdomManager.KingdomsById[1]);

			KingdomInfoControl info = Find<KingdomInfoControl>(TestGame.Opened<KingdomInfoDialog>());
			Assert.Equal("Midgard #1", info.KingdomName);
			Assert.Equal(Language.Bookmarks_Dialog.ThereIsNot, info.King);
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
		}

		[Fact]
		public void Job23MarchListedInTheCommandCenterIsSpedUpWithAnItem()
		{
			TestGame.Start();
			var marches = CoreBase.Game.User.CurrentCity.March;
			CoreBase.Server.March.Send(1, MarchType.Attack, new Point(123, 78, 1), new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
			TestGame.RunFramesUntil(() => marches.Values.Any(sent => sent.Location.Point.Equals(new Point(123, 78, 1))));
			string key = marches.Values.First(sent => sent.Location.Point.Equals(new Point(123, 78, 1))).Key;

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
		public void Job23MarchTurnedBackFromItsCancelDialogHeadsHome()
		{
			TestGame.Start();
			var marches = CoreBase.Game.User.CurrentCity.March;
			CoreBase.Server.March.Send(1, MarchType.Attack, new Point(118, 82, 1), new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
			TestGame.RunFramesUntil(() => marches.Values.Any(sent => sent.Location.Point.Equals(new Point(118, 82, 1))));
			string key = marches.Values.First(sent => sent.Location.Point.Equals(new Point(118, 82, 1))).Key;

			PanelManager.OpenCancelMarchDialog(marches[key]);
			MarchCancelReturnBlock back = Find<MarchCancelReturnBlock>(TestGame.Opened<MarchCancelDialog>());
			Assert.Equal(Language.Common.Return, back.ButtonLabel);
			back.Click();
			TestGame.RunFramesUntil(() => marches[key].Direction == MarchDirection.Backward && PanelManager.Instance.GetPanelsCount() == 0);
			WaitUntilHome(key);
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
			Receive("{'e':'def.add','cid':1,'def':[" + Defence("w25", "Lagertha", null) + "]}");
			PanelManager.OpenEmbassyPanel();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			EmbassyClassListItem item = panel.GetTabByIndex(1).GetChilds<EmbassyClassListItem>(true).Single(listed => listed.NameValue == "Lagertha");
			Assert.Equal("30", item.UnitsValue);
			Assert.Equal("900", item.MightValue);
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
			var assault = new AssaultData(SimpleJson.JSON.Parse(("{'asid':'a26','rmc':[],'mu':1000,'mm':5,'sid':" + (int)AssaultStatus.Joining + "," +
				"'crt':{'uid':2,'fn':'Bjorn','lcn':{'lid':3,'lx':126,'ly':84,'kid':1}},'dst':{'uid':5,'fn':'Ivar','lcn':{'lid':3,'lx':140,'ly':90,'kid':1}}}").Replace('\'', '"')), System.DateTime.Now);
			PanelManager.OpenAssaultInfo(assault);
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel is CaptionPanel panel && panel.GetType().Name == "AssaultDetailsPanel_v2");

			Receive("{'e':'ass.pas','aid':'a26','pas':[" + Party("p1", 3, "Floki", 200) + "," + Party("p2", 1, "Viking", 100) + "," + Party("p3", 2, "Bjorn", 300) + "]}");
			TestGame.RunFrames(3);
			DynamicPanel details = PanelManager.Instance.ActivePanel;
			Assert.Equal(3, details.GetChilds<AssaultPartyListItemContainer>(true).Count);
			Assert.Equal(new[] { "Viking", "Bjorn", "Floki" }, details.Data.Get<List<AssaultPartyData>>("partyList").Select(party => party.User.Name));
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
		public void Job27MonsterDenInfoIsNamedForTheDen()
		{
			TestGame.Start();
			PanelManager.OpenMonsterDenInfoDialog(Location("{'lid':" + (int)LocationType.WoodLair + ",'lx':130,'ly':70,'kid':1,'ll':3,'ln':'Fafnir'}").Data);

			InfoMonsterDenPanel panel = TestGame.Opened<InfoMonsterDenPanel>();
			Assert.Equal("Fafnir", Find<DialogCaptionControl>(panel).Text);
		}

		[Fact]
		public void Job27TopLevelLairShowsThreeRewardsAndTheRestBehindMore()
		{
			TestGame.Start();
			string reward = "{'pid':" + (int)PresentType.Resource + ",'rid':1,'v':100}";
			Receive("{'e':'lcn.upd','cs':[{'lid':" + (int)LocationType.WoodLair + ",'lx':131,'ly':71,'kid':1,'ll':7,'prs':[" + string.Join(",", Enumerable.Repeat(reward, 5)) + "]}]}");
			CoreBase.Game.KingdomManager.LocationClicked(new Point(131, 71, 1));

			WorldMonsterDenLocationMaterialsBlock rewards = Find<WorldMonsterDenLocationMaterialsBlock>(TestGame.Opened<WorldLocationDialog>());
			Assert.Equal(3, rewards.GetChilds<MonsterItem>().Count);
			Assert.Equal("+2", rewards.MoreCount);
			rewards.MoreClick();
			TestGame.Opened<BossLairInfoDialog>();
		}

		[Fact]
		public void Job28ShieldScanAsksTheServerForTheCitysShield()
		{
			TestGame.Start();
			PanelManager.OpenScanShieldDialog(Location("{'lid':3,'lx':126,'ly':84,'kid':1,'ll':4,'cid':1,'usr':{'uid':2,'fn':'Lagertha'}}"));

			ScanShieldContent content = Find<ScanShieldContent>(TestGame.Opened<ScanShieldDialog>());
			Assert.Equal(Language.ScannerSchild.YouCanFindOutWhenPeaceTreatyTownExpires, content.Text);
			bool acknowledged = false;
			ParameterHandler<Server.SocketEventData> ack = message => acknowledged |= message.ActionField == Server.KingdomPlugin.RQ_SCAN_SHIELD;
			CoreBase.Server.Event += ack;
			content.ScanClick();
			TestGame.RunFramesUntil(() => acknowledged);
			CoreBase.Server.Event -= ack;
			Assert.False(PanelManager.Instance.ActivePanel is ScanShieldDialog);
		}

		[Fact]
		public void Job29MovingTheCityWithAClanAsksFirstAndYesMoves()
		{
			TestGame.Start();
			bool moved = false;
			PanelManager.OpenMoveCityWithAllianceDialog(() => moved = true);

			MoveCityWithAllianceDialog dialog = TestGame.Opened<MoveCityWithAllianceDialog>();
			Assert.Equal(Language.Message.Attention, dialog.CaptionControl.Text);
			Assert.False(moved);
			dialog.Content.YesClick();
			Assert.True(moved);
		}

		[Fact]
		public void Job30BookmarkSavedOnTheMapIsListedInTheBookmarks()
		{
			TestGame.Start();
			PanelManager.ShowWorldLocationEditBookmarkDialog(Location("{'lid':4,'lx':100,'ly':60,'kid':1,'ll':1,'ln':'Ford'}"));

			LocationEditBookmarkBlock edit = Find<LocationEditBookmarkBlock>(TestGame.Opened<WorldLocationEditBookmarkDialog>());
			Assert.False(edit.CanRemove);
			edit.Comment = "crossing";
			edit.SaveClick();
			TestGame.RunFramesUntil(() => DataHelper.GetBookmark(new Point(100, 60, 1)) != null);
			Assert.Equal("crossing", DataHelper.GetBookmark(new Point(100, 60, 1)).Description);

			PanelManager.OpenBookmarksPanel(false);
			BookmarksPanel panel = TestGame.Opened<BookmarksPanel>();
			Assert.Contains(panel.GetChilds<WorldLocationTextBlock>(true), item => item.Text == "Ford (1: 100, 60)");
		}

		[Fact]
		public void Job31ThronePanelShowsWhoHoldsTheThrone()
		{
			TestGame.Start();
			Receive("{'e':'wld.knd','knd':[{'kid':1,'x':0,'y':0,'n':'Midgard','sid':1,'cts':2,'wid':1},{'kid':-5,'x':1,'y':0,'n':'Jotunheim','wid':1}]}");
			Receive("{'e':'lcn.upd','cs':[{'lid':" + (int)LocationType.ThroneBuilding + ",'lx':256,'ly':512,'kid':-5,'sid':" + (int)WonderLocationState.CapturedByAlliance + ",'usr':{'uid':1,'fn':'Viking'}}]}");
			PanelManager.ShowWorldThronePanel(null);

			ThroneInfoBlock info = Find<ThroneInfoBlock>(TestGame.Opened<WorldThronePanel>());
			Assert.Equal(Language.EmperorKingdom.Status_CapturedByYou, info.Status);
			Assert.Equal(Language.EmperorKingdom.YouCapturedThroneJotunheim, info.UserText);
		}

		[Fact]
		public void Job32DignitySelectListsTheTitlesTheKingCanStillGive()
		{
			TestGame.Start();
			PanelManager.ShowDignitySelectPanel(Location("{'lid':3,'lx':126,'ly':84,'kid':1,'ll':4,'cid':1,'usr':{'uid':2,'fn':'Lagertha'}}"));

			DignitySelectPanel panel = TestGame.Opened<DignitySelectPanel>();
			Receive("{'e':'dgu.add','dgn':[{'did':2}]}");
			Assert.Equal(new[] { "Berserker" }, panel.GetChilds<DignityListItem>(true).Select(item => item.Name));
			Assert.Empty(panel.GetChilds<NoBlock>(true));

			Receive("{'e':'dgu.add','dgn':[]}");
			Assert.Empty(panel.GetChilds<DignityListItem>(true));
			Assert.Single(panel.GetChilds<NoBlock>(true));
		}

		[Fact]
		public void Job33WonderPanelShowsTheClanHoldingThePlaceOfPower()
		{
			TestGame.Start();
			Receive("{'e':'lcn.upd','cs':[{'lid':" + (int)LocationType.WonderMonument + ",'lx':256,'ly':512,'kid':1," +
				"'usr':{'uid':2,'fn':'Lagertha','aln':{'aid':9,'n':'Shieldmaidens','t':'SHW'},'lcn':{'lid':3,'lx':126,'ly':84,'kid':1}}}]}");
			PanelManager.ShowWorldWonderPanel(null);

			WonderCaptureStatusControl status = Find<WonderCaptureStatusControl>(TestGame.Opened<WorldWonderPanel>());
			Assert.False(status.InfoVisible);
			Assert.Equal("[SHW] Shieldmaidens", status.Alliance);
			Assert.Equal(126, status.PositionX);
		}

		/// <summary>Switches to the world map, which looks at the player's city, and taps the location object of the name.</summary>
		private static WorldLocationDialog TapOnTheMap(string name)
		{
			CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
			KingdomLocation location = null;
			TestGame.RunFramesUntil(() => (location = UnityEngine.GameObject.Find(name)?.GetComponent<KingdomLocation>())?.LocationData != null);
			location.OnClick();
			return TestGame.Opened<WorldLocationDialog>();
		}

		private static void BackToTheCity()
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
