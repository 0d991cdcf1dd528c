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
			Receive("{'e':'lcn.upd','cs':[{'lid':3,'lx':140,'ly':90,'kid':1,'ll':2,'cid':7,'usr':{'uid':5,'fn':'Ivar','ul':4}}]}");
			CoreBase.Game.KingdomManager.LocationClicked(new Point(140, 90, 1));

			WorldLocationDialog dialog = TestGame.Opened<WorldLocationDialog>();
			Assert.Equal(LocationType.City, dialog.Data.WorldLocation.Data.Type);
			Assert.Equal("Ivar", Find<LocationCaptionControl>(dialog).Text);
		}

		[Fact]
		public void Job22SendPanelListsTheCitysUnitsForAReinforcement()
		{
			TestGame.Start();
			PanelManager.ShowWorldSendUnitsPanel(Location("{'lid':3,'lx':141,'ly':91,'kid':1,'ll':2,'cid':8,'usr':{'uid':6,'fn':'Ubbe'}}"), MarchType.Reinforcement);

			WorldSendUnitsPanelWithBonuses panel = TestGame.Opened<WorldSendUnitsPanelWithBonuses>();
			Assert.Equal(Language.Common.Reinforcement, panel.Caption);
			Assert.Equal(new[] { UnitId.Warrior1, UnitId.Archer1 }, panel.GetChilds<WorldSendUnitItem>(true).Select(item => item.Unit.Id));
		}

		[Fact]
		public void Job23CommandCenterListsTheCitysMarches()
		{
			TestGame.Start();
			AddBuilding(BuildingType.CommandCenter);
			Receive("{'e':'mrq.add','cid':1,'mrq':[{'mkk':'w23','mid':" + (int)MarchType.Attack + ",'t':60,'s':60,'usr':{'uid':2,'fn':'Lagertha','lcn':{'lid':3,'lx':126,'ly':84,'kid':1}}}]}");
			PanelManager.OpenMarchPanel();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			var marches = Assert.IsAssignableFrom<CommandCenterMarchesContent>(panel.GetTabByIndex(2));
			Assert.Contains(marches.GetChilds<CommandCenterMarchItem>(true), item => item.March.Key == "w23");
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
		public void Job25EmbassyListsTheReinforcementsInTheCity()
		{
			TestGame.Start();
			AddBuilding(BuildingType.Embassy);
			Receive("{'e':'def.add','cid':1,'def':[{'dkk':'w25','rid':'w25','usr':{'uid':2,'fn':'Lagertha'},'unt':[{'uid':1,'c':30}]}]}");
			PanelManager.OpenEmbassyPanel();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			Assert.IsAssignableFrom<EmbassyContent>(panel.GetTabByIndex(1));
		}

		[Fact]
		public void Job26AssaultTabOpensInTheMilitaryBlock()
		{
			TestGame.Start();
			AddBuilding(BuildingType.MilitaryBlock);
			PanelManager.OpenAssaultInfo();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			Assert.IsAssignableFrom<EmbassyAssaultContent>(panel.GetTabByIndex(1));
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
		public void Job28ScanShieldDialogOpensForAShieldedCity()
		{
			TestGame.Start();
			PanelManager.OpenScanShieldDialog(Location("{'lid':3,'lx':126,'ly':84,'kid':1,'ll':4,'cid':1,'usr':{'uid':2,'fn':'Lagertha'}}"));

			ScanShieldDialog dialog = TestGame.Opened<ScanShieldDialog>();
			Assert.Equal(Language.ScannerSchild.GuardPayoff_Caption, Find<DialogCaptionControl>(dialog).Text);
		}

		[Fact]
		public void Job29MovingTheCityWithAClanAsksFirstAndYesMoves()
		{
			TestGame.Start();
			bool moved = false;
			PanelManager.OpenMoveCityWithAllianceDialog(() => moved = true);

			MoveCityWithAllianceDialog dialog = TestGame.Opened<MoveCityWithAllianceDialog>();
			Assert.Equal(Language.Message.Attention, dialog.Data.Get<string>("caption"));
			dialog.Data.Get<System.Action>("yesAction")();
			Assert.True(moved);
		}

		[Fact]
		public void Job30BookmarksPanelListsTheServersBookmarks()
		{
			TestGame.Start();
			Receive("{'e':'bkm.add','bkm':[{'bkk':30,'n':'Ford','kid':1,'usr':{'uid':0,'lcn':{'lx':100,'ly':60,'kid':1}}}]}");
			PanelManager.OpenBookmarksPanel(false);

			BookmarksPanel panel = TestGame.Opened<BookmarksPanel>();
			Assert.Contains(panel.GetChilds<WorldLocationTextBlock>(true), item => item.Text.StartsWith("Ford"));
		}

		[Fact]
		public void Job31ThronePanelOpensOnItsTitlesTab()
		{
			TestGame.Start();
			PanelManager.ShowWorldThronePanel(null, true);

			WorldThronePanel panel = TestGame.Opened<WorldThronePanel>();
			Assert.Equal((string)Language.Locations.Name[(int)LocationType.Throne], panel.Caption);
		}

		[Fact]
		public void Job32DignitySelectPanelOpensForThePlayerOnTheMap()
		{
			TestGame.Start();
			PanelManager.ShowDignitySelectPanel(Location("{'lid':3,'lx':126,'ly':84,'kid':1,'ll':4,'cid':1,'usr':{'uid':2,'fn':'Lagertha'}}"));

			DignitySelectPanel panel = TestGame.Opened<DignitySelectPanel>();
			Assert.Equal("Lagertha", panel.Data.Get<UserData>("selectedUser").Name);
		}

		[Fact]
		public void Job33WonderPanelShowsTheKingdomsPlaceOfPower()
		{
			TestGame.Start();
			PanelManager.ShowWorldWonderPanel(null);

			WorldWonderPanel panel = TestGame.Opened<WorldWonderPanel>();
			Assert.Equal((string)Language.Locations.Name[(int)LocationType.Wonder], panel.Caption);
		}

		private static WorldLocationData Location(string json)
		{
			var data = new LocationData(SimpleJson.JSON.Parse(json.Replace('\'', '"')));
			return new WorldLocationData(data.Point, data);
		}

		private static void AddBuilding(BuildingType type)
		{
			Receive("{'e':'bld.add','cid':1,'bld':[{'bid':" + (int)type + ",'bkk':'w" + (int)type + "','l':1,'pid':5}]}");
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
