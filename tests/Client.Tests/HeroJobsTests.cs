using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The gym, speedup, item shop, boost, hero, counselor, ace, craft, armor and jewelry jobs (11-20 of
	/// shared/analysis/jobs.md): each screen opened through PanelManager in the started game, on data the test
	/// puts in as server messages.
	/// </summary>
	[Collection("PlayerLoop")]
	public class HeroJobsTests
	{
		[Fact]
		public void Job11GymListsTheLevelsLearnedOfEachTroopType()
		{
			Build(BuildingType.UnitsImprover);
			TestGame.Receive("{\"e\":\"uim.add\",\"uim\":[{\"tid\":1,\"rid\":1,\"lvl\":[{\"iid\":1,\"lid\":2}]}]}");
			PanelManager.OpenUnitsImprove(1, 0);

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			GymUnitTypeListItem melee = panel.GetTabByIndex(1).GetChilds<GymUnitTypeListItem>(true).Find(i => i.UnitType == UnitType.Melee);
			Assert.Equal(string.Format(Language.ValkyriesCitadel_Dialog.Upgrades_NofN, "2", 3), melee.LearnedNofN);
			Assert.True(melee.CanBeResearched);
		}

		[Fact]
		public void Job12SpeedupOffersTheItemThatCoversTheRemainingTime()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"uiq.add\",\"uiq\":[{\"ikk\":\"speed12\",\"iid\":1,\"lid\":3,\"rid\":1,\"t\":1000,\"s\":1200}]}");
			PanelManager.ShowUnitImproveSpeedup("speed12");

			UnitImproveSpeedupPanel panel = TestGame.Opened<UnitImproveSpeedupPanel>();
			Assert.Equal(Language.SpeedUpProcess_Dialog.Win_Name, panel.Caption);
			List<ResourceItem> items = panel.GetChilds<ResourceItem>(true);
			// The item of one hour covers the 1000 s left, and comes first.
			Assert.Equal(new[] { 2, 1 }, items.ConvertAll(i => i.Item.Id));
			Assert.True(items[0].Selected);
			Assert.False(items[1].Selected);

			// The speedup closes itself once its timer is gone.
			TestGame.Receive("{\"e\":\"uiq.del\",\"uiq\":[{\"ikk\":\"speed12\"}]}");
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel != panel);
		}

		[Fact]
		public void Job13ItemShopOpensOnTheInventoryOfTheItemsTheyOwn()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"itm.upd\",\"itm\":[{\"iid\":1,\"c\":7}]}");
			PanelManager.OpenItemShop(ItemType.SpeedUp, 2);

			ItemShopPanel panel = TestGame.Opened<ItemShopPanel>();
			Assert.Equal(Language.Items_Store_Dialog.WindowName, panel.Caption);
			Assert.True(panel.IsInventory);
			Assert.Equal(ItemGroup.SpeedUp, panel.SelectedGroup);
			// The list builds the rows it shows: the first is the five minutes.
			InventoryItem first = panel.GetChilds<InventoryItem>(true)[0];
			Assert.Equal(1, first.Item.Id);
			Assert.Equal(7, first.Count);
		}

		[Fact]
		public void Job14BoostPanelShowsTheActiveBoostAndHowMuchOfItHasRun()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bst.add\",\"bst\":[{\"bid\":" + (int)BoostType.AttackIncrease + ",\"v\":20,\"iid\":0,\"t\":600,\"s\":2400}]}");
			PanelManager.OpenBoostPanel();

			BoostPanel panel = TestGame.Opened<BoostPanel>();
			BoostItem attack = panel.GetChilds<BoostItem>(true).Find(i => i.Name == Language.Boosts.BoostsName[(int)BoostType.AttackIncrease].Value);
			Assert.True(attack.IsActive);
			// 600 s left of 2400 s: three quarters have run.
			Assert.Equal(0.75, attack.ActiveBoostProgress, 2);
		}

		[Fact]
		public void Job15HeroPanel()
		{
			Build(BuildingType.PalaceWarrior);
			PanelManager.OpenHeroPanel();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			Assert.IsType<HeroContent>(panel.GetTabByIndex(1));
		}

		[Fact]
		public void Job16Council()
		{
			Build(BuildingType.Council);
			PanelManager.OpenCounselorPlace();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			Assert.IsType<CouncilContent>(panel.GetTabByIndex(1));
		}

		[Fact]
		public void Job17Pantheon()
		{
			Build(BuildingType.Pantheon);
			PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(BuildingType.Pantheon, 1), 1);

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			Assert.IsType<AcesListContent>(panel.GetTabByIndex(1));
		}

		[Fact]
		public void Job18Forge()
		{
			Build(BuildingType.Forge);
			PanelManager.OpenCraft();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			Assert.IsType<CraftContent>(panel.GetTabByIndex(2));
		}

		[Fact]
		public void Job20Jewelry()
		{
			Build(BuildingType.Jewelry);
			PanelManager.OpenJewelry();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			Assert.IsType<JewelryStashContent>(panel.GetTabByIndex(2));
		}

		/// <summary>Starts the game and has the server add a building of the type to city 1 (key "b" and the type).</summary>
		private static void Build(BuildingType type)
		{
			TestGame.Start();
			int id = (int)type;
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":" + id + ",\"bkk\":\"b" + id + "\",\"l\":1,\"pid\":" + (100 + id) + ",\"r\":0}]}");
		}
	}
}
