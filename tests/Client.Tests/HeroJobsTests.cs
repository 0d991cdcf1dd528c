using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using UnityEngine;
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
		public void Job11GymImprovesATroopTypeAndTheImprovementIsCancelled()
		{
			Build(BuildingType.UnitsImprover);
			TestGame.Receive("{\"e\":\"uim.add\",\"uim\":[{\"tid\":1,\"rid\":1,\"lvl\":[{\"iid\":1,\"lid\":2}]}]}");
			// A tap on the gym in the city, its improvement tab, the melee troops and their first improvement.
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(BuildingType.UnitsImprover) != null);
			CityView_v2.Instance.GetBuildingViewByType(BuildingType.UnitsImprover).OnClick();
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			panel.SetTab(1);
			GymUnitTypeListItem melee = panel.GetTabByIndex(1).GetChilds<GymUnitTypeListItem>(true).Find(i => i.UnitType == UnitType.Melee);
			Assert.Equal(string.Format(Language.ValkyriesCitadel_Dialog.Upgrades_NofN, "2", 3), melee.LearnedNofN);
			Assert.True(melee.CanBeResearched);
			melee.Click();
			TestGame.RunFrames(5);
			Assert.Single(panel.GetTabByIndex(1).GetChilds<GymTreeItem>(true)).Click(1);
			TestGame.RunFrames(5);
			GymImproveImproveBlock improve = Assert.Single(panel.GetTabByIndex(1).GetChilds<GymImproveImproveBlock>(true));
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			// The troop type has improvements already, so no first-improvement warning asks; the level's food is taken.
			double food = DataHelper.GetResourceCountInDouble(ResourceType.Food);
			improve.ImproveClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.UnitsImproveQueue.Count == 1 && DataHelper.GetResourceCountInDouble(ResourceType.Food) < food - 90);

			GymImproveProgressBlock progress = Assert.Single(panel.GetTabByIndex(1).GetChilds<GymImproveProgressBlock>(true));
			TestGame.RunFramesUntil(() => progress.Visible && PanelManager.Instance.ActivePanel == panel);
			progress.CancelClick();
			Assert.Single(TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true)).YesClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.UnitsImproveQueue.Count == 0);
		}

		[Fact]
		public void Job11AnImprovementBoughtForGoldCostsItsPriceAndIsLearntAtOnce()
		{
			Build(BuildingType.UnitsImprover);
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(BuildingType.UnitsImprover) != null);
			CityView_v2.Instance.GetBuildingViewByType(BuildingType.UnitsImprover).OnClick();
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			panel.SetTab(1);
			// The cavalry's first improvement, which the other gym tests leave alone.
			panel.GetTabByIndex(1).GetChilds<GymUnitTypeListItem>(true).Find(i => i.UnitType == UnitType.Cavalry).Click();
			TestGame.RunFrames(5);
			Assert.Single(panel.GetTabByIndex(1).GetChilds<GymTreeItem>(true)).Click(2);
			TestGame.RunFrames(5);
			GymImproveImproveBlock improve = Assert.Single(panel.GetTabByIndex(1).GetChilds<GymImproveImproveBlock>(true));
			long price = DataHelper.GetUpgradeMoney(2, 1);
			Assert.Equal(price.ToString(), improve.DonatePrice);
			long money = CoreBase.Game.User.Money;
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			// The troop type's first improvement is asked after twice.
			improve.DonateImproveClick();
			Assert.Single(TestGame.Opened<GymImproveAlertDialog>().GetChilds<GymImproveAlertContent>(true)).YesClick();
			Assert.Single(TestGame.Opened<GymImproveConfirmDialog>().GetChilds<GymImproveConfirmContent>(true)).YesClick();

			TestGame.RunFramesUntil(() => DataHelper.GetUserUnitImproveLevel(CoreBase.Game.Dictionary.UnitImproves[2]) == 1);
			Assert.Equal(money - price, CoreBase.Game.User.Money);
			Assert.Empty(CoreBase.Game.User.UnitsImproveQueue);
		}

		[Fact]
		public void Job11GymListsEachTroopClassOnce()
		{
			Build(BuildingType.UnitsImprover);
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(BuildingType.UnitsImprover) != null);
			CityView_v2.Instance.GetBuildingViewByType(BuildingType.UnitsImprover).OnClick();
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			panel.SetTab(1);

			Assert.Equal(new[] { UnitType.Melee, UnitType.Cavalry, UnitType.Range, UnitType.Killer, UnitType.Siege, UnitType.Scout },
				panel.GetTabByIndex(1).GetChilds<GymUnitTypeListItem>(true).ConvertAll(i => i.UnitType));
		}

		[Fact]
		public void Job12WallUpgradeIsSpedUpByTheItemThatCoversItsTime()
		{
			TestGame.Start();
			// A tap on the wall in the city, its upgrade, then the speed-up of its progress.
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(BuildingType.Wall) != null);
			CityView_v2.Instance.GetBuildingViewByType(BuildingType.Wall).OnClick();
			BuildingPanel building = TestGame.Opened<BuildingPanel>();
			int level = DataHelper.GetBuildingByType(BuildingType.Wall, 1).Level;
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			Assert.Single(building.GetTabByIndex(0).GetChilds<BuildingImproveBlock>(true)).ImproveClick();
			BuildingProgressBlock progress = Assert.Single(building.GetTabByIndex(0).GetChilds<BuildingProgressBlock>(true));
			TestGame.RunFramesUntil(() => progress.Visible && !Server.BasePlugin.IsWaitCommand);
			progress.BoostClick();

			BuildingSpeedupPanel panel = TestGame.Opened<BuildingSpeedupPanel>();
			Assert.Equal(Language.SpeedUpProcess_Dialog.Win_Name, panel.Caption);
			List<ResourceItem> items = panel.GetChilds<ResourceItem>(true);
			// The five minutes item covers the minutes left, and comes first.
			Assert.Equal(new[] { 1, 2 }, items.ConvertAll(i => i.Item.Id));
			Assert.True(items[0].Selected);
			Assert.False(items[1].Selected);
			items[0].Use();
			// The upgrade ends and the speed-up closes itself.
			TestGame.RunFramesUntil(() => DataHelper.GetBuildingByType(BuildingType.Wall, 1).Level == level + 1);
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel != panel);
		}

		[Fact]
		public void Job12MassSpeedupAppliesTheChosenCountOfAnItemToATraining()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":15,\"bkk\":\"k6\",\"l\":1,\"pid\":6,\"r\":0}]}");
			PanelManager.OpenUnitDetails(1, (UnitId)1, true, false, false, true);
			UnitPanel unit = TestGame.Opened<UnitPanel>();
			BarrackTrainBlock train = Assert.Single(unit.GetChilds<BarrackTrainBlock>(true));
			train.Slider.SetSelectedCount(100);
			Assert.Equal(100, train.Slider.SelectedCount);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			double food = DataHelper.GetResourceCountInDouble(ResourceType.Food);
			long price = 100 * RecoveryUnitObtainsData.GetResources(CoreBase.Game.Dictionary.Units[(UnitId)1].Obtains.Virtual.Prices, 1)[ResourceType.Food];
			train.ImproveClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.UnitsQueue.Count == 1);
			// The training's price is taken from the city's food (give or take what it grows meanwhile).
			Assert.InRange(DataHelper.GetResourceCountInDouble(ResourceType.Food), food - price - 10, food - price + 10);
			BarrackTrainingProgressBlock progress = Assert.Single(unit.GetChilds<BarrackTrainingProgressBlock>(true));
			TestGame.RunFramesUntil(() => progress.Visible && !Server.BasePlugin.IsWaitCommand);
			progress.BoostClick();

			// A long tap on the five minutes item opens the panel's own block, whose count is used at once.
			UnitTrainingSpeedupPanel panel = TestGame.Opened<UnitTrainingSpeedupPanel>();
			Assert.False(Assert.Single(panel.GetChilds<UnitTrainingSpeedupBlock>(true)).CancelEnabled);
			ResourceItem five = panel.GetChilds<ResourceItem>(true).Find(i => i.Item.Id == 1);
			Assert.True(five.MassiveActionAvailable);
			five.MassiveUse(five.Instance);
			MassiveSpeedupBlock block = Assert.Single(panel.GetChilds<MassiveSpeedupBlock>(true));
			Assert.True(block.MassiveSpeedupBlockVisible);
			block.Slider.SetMaxSliderValue();
			long count = block.Slider.SelectedCount;
			long owned = DataHelper.GetUserItem(1).Count;
			Assert.Single(panel.GetChilds<MassiveSpeedupButtonsBlock>(true)).UseButtonClick();
			TestGame.RunFramesUntil(() => DataHelper.GetUserItem(1).Count == owned - count && CoreBase.Game.User.CurrentCity.UnitsQueue.Count == 0);
		}

		[Fact]
		public void Job13ItemShopSellsAFoodItemThatTheInventoryUses()
		{
			TestGame.Start();
			// The bottom bar's Items button, the store's resource tab, buy the food, then use it from the inventory.
			Ngui.gui.BottomPanel.ItemsClick();
			ItemShopPanel panel = TestGame.Opened<ItemShopPanel>();
			Assert.Equal(Language.Items_Store_Dialog.WindowName, panel.Caption);
			// The inventory holds none of the resource tab's items, and says so.
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Common.Use).Click();
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Items_Store_Dialog.Tab_Resource).Click();
			Assert.True(Assert.Single(panel.GetChilds<MessageBlock>(true)).Visible);
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Common.Store).Click();
			ShopItem food = panel.GetChilds<ShopItem>(true).Find(i => i.Item.Id == 41);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			Assert.Equal("20", food.Price);
			food.Buy();
			TestGame.RunFramesUntil(() => DataHelper.GetUserItem(41) != null);
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Common.Use).Click();
			Assert.True(panel.IsInventory);
			InventoryItem owned = panel.GetChilds<InventoryItem>(true).Find(i => i.Item.Id == 41);
			double before = DataHelper.GetResourceCountInDouble(ResourceType.Food);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			owned.Use();
			// The thousand food the item gives reaches the city (less the little the client's clock ran ahead of the server's).
			TestGame.RunFramesUntil(() => DataHelper.GetResourceCountInDouble(ResourceType.Food) >= before + 900);
			// The store's military tab sells the march return, its treasure tab the hero's experience.
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Common.Store).Click();
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Items_Store_Dialog.Tab_Military).Click();
			Assert.Contains(panel.GetChilds<ShopItem>(true), i => i.Item != null && i.Item.Id == 92);
			// It sells the teleport for its gold, too.
			ShopItem teleport = panel.GetChilds<ShopItem>(true).Find(i => i.Item != null && i.Item.Id == 14);
			long money = CoreBase.Game.User.Money;
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			teleport.Buy();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Money == money - long.Parse(teleport.Price) && !Server.BasePlugin.IsWaitCommand);
			// A gold short of its price, Buy sends nothing and sends the player to the bank.
			TestGame.Receive("{\"e\":\"usr.mny\",\"mny\":" + (long.Parse(teleport.Price) - 1) + "}");
			teleport.Buy();
			Assert.False(Server.BasePlugin.IsWaitCommand);
			Assert.Equal(Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, TestGame.Opened<AlertDialog>().Data.Get<string>("text"));
			PanelManager.Back();
			TestGame.Receive("{\"e\":\"usr.mny\",\"mny\":" + (money - long.Parse(teleport.Price)) + "}");
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Items_Store_Dialog.Tab_Treasure).Click();
			Assert.Contains(panel.GetChilds<ShopItem>(true), i => i.Item != null && i.Item.Id == 60);
		}

		[Fact]
		public void Job13AFieldShieldFromTheInventoryShieldsTheGatheringMarch()
		{
			TestGame.Start();
			try
			{
				// A player past the tutorial whose marches take a second, on a stand-in of his own, with two field shields.
				TestGame.LogInTo(state => state.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 }, { \"qid\": 974 } ]").Replace("\"march\": 60", "\"march\": 1"));
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				// With no gathering march the shield used from the inventory is refused and kept; the inventory offers its use.
				InventoryItem shield = Shield();
				Assert.True(shield.UseButtonVisible);
				shield.Use();
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				Assert.Equal(2, DataHelper.GetUserItem(20).Count);

				// Gathering on the food field, one used shields the march for its hour.
				TestGame.CloseAll();
				var marches = CoreBase.Game.User.CurrentCity.March;
				CoreBase.Server.March.Send(1, Braredex.Vikings.Server.API.MarchType.Attack, new Point(123, 78, 1), new Dictionary<UnitId, long> { { UnitId.Warrior1, 5 } }, false);
				TestGame.RunFramesUntil(() => System.Linq.Enumerable.Any(marches.Values, march => march.Direction == Braredex.Vikings.Server.API.MarchDirection.Mining));
				var gathering = System.Linq.Enumerable.Single(marches.Values);
				Shield().Use();
				TestGame.RunFramesUntil(() => DataHelper.GetUserItem(20).Count == 1 && gathering.Boosts.ContainsKey(BoostType.ProtectionShield) && gathering.Boosts[BoostType.ProtectionShield].RemainingTime > 3500);
			}
			finally
			{
				TestGame.Start();
			}

			// The bottom bar's Items button, the inventory's military tab, the field shield.
			InventoryItem Shield()
			{
				TestGame.CloseAll();
				Ngui.gui.BottomPanel.ItemsClick();
				ItemShopPanel panel = TestGame.Opened<ItemShopPanel>();
				panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Common.Use).Click();
				panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Items_Store_Dialog.Tab_Military).Click();
				TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
				return panel.GetChilds<InventoryItem>(true).Find(i => i.Item.Id == 20);
			}
		}

		[Fact]
		public void Job14BoostPanelActivatesTheBoostItsShopSells()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bst.del\",\"bst\":[{\"bid\":" + (int)BoostType.AttackIncrease + "}]}");
			// The boost button in the HUD, the attack boost, its shop, then buy and use.
			GameObject.Find("BoostButton").GetComponent<BoostPanelHelper>().OpenBoostPanel();
			BoostItem attack = TestGame.Opened<BoostPanel>().GetChilds<BoostItem>(true).Find(i => i.Name == Language.Boosts.BoostsName[(int)BoostType.AttackIncrease].Value);
			Assert.False(attack.IsActive);
			attack.OpenItemShop();
			BuyableItem boost = Assert.Single(TestGame.Opened<BoostShopPanel>().GetChilds<BuyableItem>(true));
			Assert.Equal(50, boost.Item.Id);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			boost.BuyAndUse();
			// An hour of twenty percent more attack, none of it run yet: the HUD's button and the panel show it.
			TestGame.RunFramesUntil(() => Ngui.gui.BoostButton.DisplayActiveBoost);
			TestGame.CloseAll();
			GameObject.Find("BoostButton").GetComponent<BoostPanelHelper>().OpenBoostPanel();
			attack = TestGame.Opened<BoostPanel>().GetChilds<BoostItem>(true).Find(i => i.Name == Language.Boosts.BoostsName[(int)BoostType.AttackIncrease].Value);
			Assert.True(attack.IsActive);
			Assert.Equal(0, attack.ActiveBoostProgress, 2);
		}

		[Fact]
		public void Job14ACitySkinBoughtFromTheBoostPanelIsTheCitysSkin()
		{
			TestGame.Start();
			// The boost panel's development tab holds the city skin, whose shop sells the skin.
			GameObject.Find("BoostButton").GetComponent<BoostPanelHelper>().OpenBoostPanel();
			BoostPanel boosts = TestGame.Opened<BoostPanel>();
			boosts.GetChilds<TabButton>(true).Find(t => t.Text == Language.Boosts.Development_Tab).Click();
			Assert.Single(boosts.GetChilds<CityBoostItem>(true)).OpenItemShop();
			CityBoostShopPanel shop = TestGame.Opened<CityBoostShopPanel>();
			ResourceItem skin = Assert.Single(shop.GetChilds<ResourceItem>(true));
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			skin.BuyAndUse();

			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.BoostSkin != null && !Server.BasePlugin.IsWaitCommand);
			Assert.Equal(skin.Item.Value, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id);
			TestGame.RunFramesUntil(() => shop.GetChilds<ActiveBoostItem>(true).Count == 1);
		}

		[Fact]
		public void Job15HeroIsRenamedGainsExperienceAndLearnsASkill()
		{
			Build(BuildingType.PalaceWarrior);
			PanelManager.OpenHeroPanel();
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			HeroContent hero = Assert.IsType<HeroContent>(panel.GetTabByIndex(1));
			string name = hero.Name;

			// An empty name is refused on the spot; a new one costs the rename item.
			hero.RenameClick();
			RenameHeroDialog rename = TestGame.Opened<RenameHeroDialog>();
			UIInputEx input = rename.GetChilds<RenameHeroContent>(true)[0].Find("TopContent/HeroNameInput").GetComponent<UIInputEx>();
			input.value = "";
			rename.GetChilds<RenameHeroContent>(true)[0].Use();
			Assert.Equal(Language.Message.SuchHeroNameIsUnacceptable, TestGame.Opened<AlertDialog>().TextProperty.GetValue());
			PanelManager.Back();
			input.value = "Ivar";
			Assert.Contains("> [{\"e\":\"act.hrn\",\"cid\":1,\"n\":\"Ivar\",\"m\":0}]", TestGame.Logged(rename.GetChilds<RenameHeroContent>(true)[0].Use, "> [{\"e\":\"act.hrn\""));
			TestGame.RunFramesUntil(() => hero.Name == "Ivar");
			Assert.NotEqual(name, hero.Name);

			// A new appearance takes the appearance item.
			hero.AppearanceClick();
			ChangeSkinContent skins = TestGame.Opened<ChangeSkinPanel>().GetChilds<ChangeSkinContent>(true)[0];
			System.Linq.Enumerable.First(skins.Skins.Items, s => s.Skin.Id == 2).Click();
			skins.UseClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.SkinId == 2);

			// The energy is the server's (5 at the start, less what hits on monsters spent), and an energy item adds
			// to it, up to the hero's maximum.
			int energy = CoreBase.Game.User.CurrentCity.Hero.SpellPower;
			Assert.StartsWith(energy + "/", hero.Energy);
			hero.EnergyItemsClick();
			TestGame.Opened<HeroSpellPowerItemsPanel>().GetChilds<BaseItem>(true).Find(i => i.Item.Id == 61).Use();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.SpellPower == System.Math.Min(energy + 10, CoreBase.Game.User.CurrentCity.Hero.SpellPowerMax));
			// At full energy one more is refused with its dialog, and nothing is sent.
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			TestGame.Opened<HeroSpellPowerItemsPanel>().GetChilds<BaseItem>(true).Find(i => i.Item.Id == 61).Use();
			Assert.False(Server.BasePlugin.IsWaitCommand);
			TestGame.Opened<HeroFillEnergyAlertDialog>();
			PanelManager.Back();
			// So is the row's buy and use.
			TestGame.Opened<HeroSpellPowerItemsPanel>().GetChilds<BuyableItem>(true).Find(i => i.Item.Id == 61).BuyAndUse();
			Assert.False(Server.BasePlugin.IsWaitCommand);
			TestGame.Opened<HeroFillEnergyAlertDialog>();
			PanelManager.Back();
			PanelManager.Back();

			// An experience item raises the level, which brings a skill point.
			hero.XpItemsClick();
			HeroXpItemsPanel items = TestGame.Opened<HeroXpItemsPanel>();
			items.GetChilds<BaseItem>(true).Find(i => i.Item.Id == 60).Use();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.Level == 2 && !Server.BasePlugin.IsWaitCommand);
			// The bar shows the experience toward level 3's.
			Assert.EndsWith("/" + CoreBase.Game.Dictionary.HeroLevels[3].Xp, items.GetChilds<HeroExpBarControl>(true)[0].ProgressValue);
			// The next takes him to his top level, where the screens show no next level's experience.
			items.GetChilds<BaseItem>(true).Find(i => i.Item.Id == 60).Use();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.Level == 3 && !Server.BasePlugin.IsWaitCommand);
			Assert.Equal(Language.Common.Maximum, items.GetChilds<HeroExpBarControl>(true)[0].ProgressValue);
			// There one more is refused with its dialog, and nothing is sent.
			items.GetChilds<BaseItem>(true).Find(i => i.Item.Id == 60).Use();
			Assert.False(Server.BasePlugin.IsWaitCommand);
			TestGame.Opened<HeroAddExpAlertDialog>();
			PanelManager.Back();
			PanelManager.Back();
			hero = Assert.IsType<HeroContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(1));
			Assert.Equal("3", hero.Level);
			Assert.Equal(Language.Common.Maximum, hero.Xp);

			hero.SkillsClick();
			HeroSkillsCategoryPanel skills = TestGame.Opened<HeroSkillsCategoryPanel>();
			skills.GetChilds<SkillTreeItem>(true)[0].Click(1);
			HeroSkillDetailsPanel details = TestGame.Opened<HeroSkillDetailsPanel>();
			details.GetChilds<HeroSkillImproveBlock>(true)[0].ImproveClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.Skills.ContainsKey(1));

			// The reset item takes the skills back and gives their points again.
			int points = CoreBase.Game.User.CurrentCity.Hero.FreePoints;
			skills.GetChilds<HeroSkillTreePointsBlock>(true)[0].ResetSkillsClick();
			TestGame.Opened<HeroSkillsResetDialog>().GetChilds<HeroSkillsResetContent>(true)[0].Use();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.Skills.Count == 0);
			Assert.Equal(points + 1, CoreBase.Game.User.CurrentCity.Hero.FreePoints);

			// The hero tab's first set slot saves the hero's set under the name given; the second waits for the first.
			PanelManager.CloseAll();
			PanelManager.OpenHeroPanel();
			hero = Assert.IsType<HeroContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(1));
			List<HeroCreateUnblockSetBlock> slots = hero.GetChilds<HeroCreateUnblockSetBlock>(true);
			Assert.Equal(Language.SetHero.InaccessibleSlot, slots[1].Title);
			Assert.False(slots[1].UnblockIsActive);
			// The first offers its unblocking, whose save names the new set.
			Assert.False(slots[0].CanCreateSave);
			slots[0].UnblockBtnClick();
			TestGame.Opened<HeroSetsAddPointsPanel>().SaveClick();
			CreateChangeHeroSetDialogContent create = TestGame.Opened<CreateChangeHeroSetDialog>().GetChilds<CreateChangeHeroSetDialogContent>(true)[0];
			create.SetNameInput = "Raid";
			create.CreateBtnClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.Sets.ContainsKey(1));
			Assert.Equal("Raid", CoreBase.Game.User.CurrentCity.Hero.Sets[1].Name);
			Assert.Equal(Language.SetHero.AvailableSlot, slots[0].Title);
			Assert.True(slots[1].UnblockIsActive);

			// The second needs its 500 set points: short of them its save offers the set points items, and the one
			// bought and used raises the points the server keeps; then the save creates it.
			slots[1].UnblockBtnClick();
			TestGame.Opened<HeroSetsAddPointsPanel>().SaveClick();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			((BuyableItem)TestGame.Opened<SimpleResourcesShopPanel>().GetChilds<BaseItem>(true).Find(i => i.Item.Type == ItemType.PointsForSet)).BuyAndUse();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.SetsPoints == 500);
			Assert.False(CoreBase.Game.User.CurrentCity.Hero.Sets.ContainsKey(2));
			PanelManager.Back();
			slots[1].UnblockBtnClick();
			TestGame.Opened<HeroSetsAddPointsPanel>().SaveClick();
			create = TestGame.Opened<CreateChangeHeroSetDialog>().GetChilds<CreateChangeHeroSetDialogContent>(true)[0];
			create.SetNameInput = "Siege";
			create.CreateBtnClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.Sets.ContainsKey(2));
		}

		[Fact]
		public void Job16CounselorIsHiredActivatedAndRaisedForTheCouncilsTokens()
		{
			// The council asks for the counselors; the player has tokens enough to hire one.
			Build(BuildingType.Council);
			PanelManager.OpenCounselorPlace();
			CouncilContent council = Assert.IsType<CouncilContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(1));
			CouncilLockedListItem locked = council.GetChilds<CouncilLockedListItem>(true)[0];
			Assert.Equal(CouncilBaseListItem.CouncilItemState.CanHire, locked.State);

			locked.ButtonClick();
			TestGame.Opened<CounselorNewObtainedDialog>();
			PanelManager.Back();
			PanelManager.OpenCounselorPlace();
			council = Assert.IsType<CouncilContent>(TestGame.Opened<BuildingPanel>().GetTabByIndex(1));
			council.GetChilds<CouncilObtainedListItem>(true)[0].ButtonClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.ActiveCounselor != null);

			// The next quality costs twenty tokens more.
			PanelManager.OpenCounselorInfoPanel(1, CoreBase.Game.User.CurrentCity.ActiveCounselor);
			TestGame.Opened<CounselorInfoPanel>().GetChilds<CounselorEquipmentBlock>(true)[0].Fragments.Click();
			TestGame.Opened<CounselorUpgradedDialog>();
			Assert.Equal(Braredex.Vikings.Server.API.Counselor.CounselorQuality.Uncommon, CoreBase.Game.User.CurrentCity.ActiveCounselor.Quality);

			// An experience item raises the counselor a level, whose skill point learns a skill.
			PanelManager.CloseAll();
			Data.CounselorData counselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;
			PanelManager.OpenCounselorInfoPanel(1, counselor);
			TestGame.Opened<CounselorInfoPanel>().GetChilds<CounselorEquipmentBlock>(true)[0].Exp.Click();
			HeroXpItemsPanel xpItems = TestGame.Opened<HeroXpItemsPanel>();
			xpItems.GetChilds<BaseItem>(true).Find(i => i.Item.Id == 71).Use();
			TestGame.RunFramesUntil(() => counselor.Level == 2 && counselor.SkillPoints == 1 && !Server.BasePlugin.IsWaitCommand);
			// The next takes her to the top level of her top quality, where a further one is refused.
			xpItems.GetChilds<BaseItem>(true).Find(i => i.Item.Id == 71).Use();
			TestGame.RunFramesUntil(() => counselor.Level == 3 && !Server.BasePlugin.IsWaitCommand);
			Assert.Equal(Language.Common.Maximum, xpItems.GetChilds<HeroExpBarControl>(true)[0].ProgressValue);
			xpItems.GetChilds<BaseItem>(true).Find(i => i.Item.Id == 71).Use();
			TestGame.Opened<CounselorAddExpAlertDialog>();
			PanelManager.Back();
			PanelManager.Back();
			TestGame.Opened<CounselorInfoPanel>().GetChilds<CounselorSkillTreeContent>(true)[0].Click(1);
			TestGame.Opened<HeroSkillDetailsPanel>().GetChilds<HeroSkillImproveBlock>(true)[0].ImproveClick();
			TestGame.RunFramesUntil(() => counselor.Skills.ContainsKey(1));

			// The counselors' armor of the storehouse goes on an open slot of his.
			PanelManager.Back();
			CounselorEquipmentBlock equipment = TestGame.Opened<CounselorInfoPanel>().GetChilds<CounselorEquipmentBlock>(true)[0];
			System.Linq.Enumerable.First(equipment.ArmorSlots.Items).Click();
			TestGame.Opened<CounselorInventoryPanel>().GetChilds<JewelryArmorItem>(true)[0].Click();
			TestGame.Opened<ArmorDetailsPanel>().GetChilds<StorehouseArmorButtonsBlock>(true)[0].EquipClick();
			TestGame.RunFramesUntil(() => counselor.ArmorInSlots.ContainsKey(1) && !CoreBase.Game.User.Armor.ContainsKey(4));
		}

		[Fact]
		public void Job17PantheonAceIsActivatedAndUpgraded()
		{
			// The player's aces of the server's state arrive at the login.
			Build(BuildingType.Pantheon);
			PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(BuildingType.Pantheon, 1), 1);
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			AceListItem ace = Assert.IsType<AcesListContent>(panel.GetTabByIndex(1)).GetChilds<AceListItem>(true).Find(a => a.AceId == 1);
			ace.ActivateClick();
			TestGame.RunFramesUntil(() => DataHelper.GetActiveAce(1) != null && DataHelper.GetActiveAce(1).Id == 1);

			// The upgrade is queued, its button off while it runs, and the next level, the top one, comes when it ends.
			ace.Clicked();
			AceImproveBlock improve = TestGame.Opened<AcePanel>().GetChilds<AceImproveBlock>(true)[0];
			Assert.True(improve.CanImprove);
			Assert.Contains("> [{\"e\":\"act.aup\",\"cid\":1,\"id\":1,\"oid\":" + (int)ObtainType.Resources + "}]", TestGame.Logged(improve.ImproveClick, "> [{\"e\":\"act.aup\""));
			TestGame.RunFramesUntil(() => DataHelper.GetAceUpgradeQueueData(1, 1) != null);
			Assert.False(improve.CanImprove);
			TestGame.RunFramesUntil(() => DataHelper.GetAceLevel(1, 1) == 2);
			// The list's row shows the new level.
			PanelManager.Back();
			TestGame.RunFrames(3);
			Assert.Equal(2, Assert.IsType<AcesListContent>(panel.GetTabByIndex(1)).GetChilds<AceListItem>(true).Find(a => a.AceId == 1).Level);
			Assert.False(improve.CanImprove);
		}

		[Fact]
		public void Job18ForgeCraftsTheArmorOfTheSlotAndGivesItWhenDone()
		{
			Build(BuildingType.Forge);
			PanelManager.OpenCraft();

			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			CraftContent craft = Assert.IsType<CraftContent>(panel.GetTabByIndex(2));
			Assert.Equal(Helper.GetLocalizedProtectionType((int)ProtectionType.Head), craft.SlotName);
			// The dictionary has no boots.
			craft.SelectTab(ProtectionType.Boots, ArmorCategory.Usual);
			Assert.Single(craft.GetChilds<MessageBlock>(true));

			craft.SelectTab(ProtectionType.Head, ArmorCategory.Usual);
			PanelManager.OpenCraftArmorPanel(CoreBase.Game.Dictionary.Armors[1]);
			BuildingsPanel.CraftArmorPanel armor = TestGame.Opened<BuildingsPanel.CraftArmorPanel>();
			Assert.Equal(Language.BuildingInfo.Building + ": " + DataHelper.GetBuildingName(9, 0), armor.Caption);
			int owned = CoreBase.Game.User.Armor.Count;
			// A full storehouse asks for more places first: the bought item adds the server's 10.
			CoreBase.Game.User.CurrentCity.MaxArmors = owned;
			armor.GetChilds<CraftArmorImproveBlock>(true)[0].CraftClick();
			TestGame.Opened<ExtendArmorInventoryDialog>().GetChilds<ExtendArmourInventoryBlock>(true)[0].BuyAndUse();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.MaxArmors == 60 && !Server.BasePlugin.IsWaitCommand);
			armor.GetChilds<CraftArmorImproveBlock>(true)[0].CraftClick();
			// The craft is queued, and its armor comes when it ends.
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Armor.Count == owned + 1);
		}

		[Fact]
		public void Job19StorehouseArmorIsWornByTheHeroAndAnotherDisassembled()
		{
			// The storehouse holds the armors of the server's state from the login on.
			Build(BuildingType.Forge);
			PanelManager.OpenCraft();
			BuildingPanel forge = TestGame.Opened<BuildingPanel>();
			List<JewelryArmorItem> items = forge.GetTabByIndex(1).GetChilds<JewelryArmorItem>(true);
			JewelryArmorItem worn = items.Find(i => i.ArmorData.Key == 1);
			Assert.Equal((string)Language.Armors.Armors_Name[1], worn.Name);
			worn.Click();
			ArmorDetailsPanel details = TestGame.Opened<ArmorDetailsPanel>();
			details.GetChilds<StorehouseArmorButtonsBlock>(true)[0].EquipClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.Hero.Armors.List.Exists(a => a.Key == 1));

			// The storehouse shows it worn, and taken off it is back there.
			PanelManager.CloseAll();
			PanelManager.OpenCraft();
			worn = TestGame.Opened<BuildingPanel>().GetTabByIndex(1).GetChilds<JewelryArmorItem>(true).Find(i => i.ArmorData.Key == 1);
			Assert.True(worn.IsDressed);
			worn.Click();
			TestGame.Opened<ArmorDetailsPanel>().GetChilds<StorehouseArmorButtonsBlock>(true)[0].EquipClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Armor.ContainsKey(1) && CoreBase.Game.User.CurrentCity.Hero.Armors.List.Count == 0);

			PanelManager.CloseAll();
			PanelManager.OpenCraft();
			TestGame.Opened<BuildingPanel>().GetTabByIndex(1).GetChilds<JewelryArmorItem>(true).Find(i => i.ArmorData.Key == 2).Click();
			details = TestGame.Opened<ArmorDetailsPanel>();

			// A jewel the player holds goes into the armor's first slot, and bought out it comes back.
			ArmorJewelTile slot = details.GetChilds<ArmorJewelTile>(true)[0];
			int jewels = CoreBase.Game.User.Jewels[1].Classes[MaterialClassType.Simple];
			slot.InfoButtonClick();
			TestGame.Opened<InsertJewelPanel>().GetChilds<TextWithOrnamentAndButton>(true)[0].Click();
			TestGame.Opened<JewelryInformationDialog>().GetChilds<JewleryInsertButtons>(true)[0].RedBtnClick();
			TestGame.RunFramesUntil(() => !slot.IsEmpty);
			Assert.IsType<ArmorDetailsPanel>(PanelManager.Instance.ActivePanel);
			Assert.Equal(jewels - 1, CoreBase.Game.User.Jewels[1].Classes[MaterialClassType.Simple]);
			slot.RedButtonClick();
			TestGame.Opened<BuyJewerlyExtractionItemPanel>().RemoveClick();
			TestGame.RunFramesUntil(() => slot.IsEmpty && CoreBase.Game.User.Jewels[1].Classes[MaterialClassType.Simple] == jewels);

			// The fourth slot of an armor of the second class takes a rune, once the city has the rune workshop.
			Build(BuildingType.RuneShop);
			PanelManager.CloseAll();
			PanelManager.OpenCraft();
			TestGame.Opened<BuildingPanel>().GetTabByIndex(1).GetChilds<JewelryArmorItem>(true).Find(i => i.ArmorData.Key == 3).Click();
			slot = TestGame.Opened<ArmorDetailsPanel>().GetChilds<ArmorJewelTile>(true)[3];
			slot.InfoButtonClick();
			TestGame.Opened<InsertJewelPanel>().GetChilds<TextWithOrnamentAndButton>(true)[0].Click();
			TestGame.Opened<JewelryInformationDialog>().GetChilds<JewleryInsertButtons>(true)[0].RedBtnClick();
			TestGame.RunFramesUntil(() => !slot.IsEmpty && !Server.BasePlugin.IsWaitCommand);
			Assert.Single(CoreBase.Game.User.Armor[3].Runes);

			PanelManager.CloseAll();
			PanelManager.OpenCraft();
			TestGame.Opened<BuildingPanel>().GetTabByIndex(1).GetChilds<JewelryArmorItem>(true).Find(i => i.ArmorData.Key == 2).Click();
			details = TestGame.Opened<ArmorDetailsPanel>();

			// Disassembled, it gives back part of its materials.
			int materials = CoreBase.Game.User.Materials[1].Classes[MaterialClassType.Simple];
			details.GetChilds<StorehouseArmorButtonsBlock>(true)[0].DestroyClick();
			TestGame.Opened<DisassembleItemDialog>().GetChilds<DisassembleitemControl>(true)[0].YesClick();
			TestGame.RunFramesUntil(() => !CoreBase.Game.User.Armor.ContainsKey(2) && CoreBase.Game.User.Materials[1].Classes[MaterialClassType.Simple] == materials + 1);
		}

		[Fact]
		public void Job20WorkshopStashShowsTheJewelsThePlayerHoldsAndOffersToCombineThem()
		{
			// The jewels of the server's state arrive at the login.
			Build(BuildingType.Jewelry);
			PanelManager.OpenJewelry();
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();

			// The combination tab combines the jewels chosen there (eight or more, as many as the player sets), paid
			// in what the workshop counts.
			int usual = CoreBase.Game.User.Jewels[1].Classes.ContainsKey(MaterialClassType.Usual) ? CoreBase.Game.User.Jewels[1].Classes[MaterialClassType.Usual] : 0;
			panel.SetTab(1);
			TestGame.RunFrames(2);
			JewelryCombintionContent combination = Assert.IsType<JewelryCombintionContent>(panel.GetTabByIndex(1));
			combination.GetChilds<JewelryElement>(true)[0].MaterialClick();
			combination.GetChilds<JewelryCombinationBlock>(true)[0].CombineClick();
			MassStoneCombinationBlock mass = TestGame.Opened<MassStoneCombinationDialog>().GetChilds<MassStoneCombinationBlock>(true)[0];
			mass.Slider.SetSelectedCount(2);
			Assert.Equal("[FFE49C]20[-]", mass.ResourcePrice);
			mass.Slider.SetSelectedCount(1);
			long material = DataHelper.GetResourceCount(ResourceType.Material);
			mass.ResourceCombineClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Jewels[1].Classes.ContainsKey(MaterialClassType.Usual) && CoreBase.Game.User.Jewels[1].Classes[MaterialClassType.Usual] == usual + 1);
			Assert.Equal(material - CoreBase.Game.Dictionary.Jewels[1].Levels[MaterialClassType.Usual].ResourcePrice.Value, DataHelper.GetResourceCount(ResourceType.Material));

			JewelryStashContent stash = Assert.IsType<JewelryStashContent>(panel.GetTabByIndex(2));
			panel.SetTab(2);
			TestGame.RunFrames(2);
			JewelStashElement jewel = Assert.Single(stash.GetChilds<JewelStashElement>(true));
			Assert.True(jewel.StoneData.Classes[MaterialClassType.Simple] >= 3);

			// A class the player holds opens the combination of its stones into the next class.
			jewel.GetChilds<JewelElementClassBlock>(true)[0].Click();
			TestGame.Opened<MassStoneCombinationDialog>();
		}

		[Fact]
		public void Job20RuneShopAsksForItsBuildingThenCombinesFragmentsIntoARune()
		{
			TestGame.Start();
			Assert.Null(DataHelper.GetBuildingByType(BuildingType.RuneShop, 1));
			PanelManager.OpenRuneShop();
			AlertDialog alert = TestGame.Opened<AlertDialog>();
			string name = DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(BuildingType.RuneShop));
			Assert.Equal(string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, name), alert.TextProperty.GetValue());
			Assert.Equal(1, PanelManager.Instance.GetPanelsCount());
			TestGame.CloseAll();

			// Built, its fragments tab makes runes of the fragments the player holds.
			Build(BuildingType.RuneShop);
			PanelManager.OpenRuneShop();
			BuildingPanel panel = TestGame.Opened<BuildingPanel>();
			FragmentCombintionContent fragments = Assert.IsType<FragmentCombintionContent>(panel.GetTabByIndex(3));
			panel.SetTab(3);
			TestGame.RunFrames(2);
			int runes = CoreBase.Game.User.Runes[1].Classes[MaterialClassType.Simple];
			fragments.GetChilds<FragmentElement>(true)[0].FragmentClick();
			fragments.CombinationBlock.CombineClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Runes[1].Classes[MaterialClassType.Simple] == runes + 2);
			// Runes combine only after the academy's research: a rune chosen before it is refused for the research.
			panel.SetTab(2);
			TestGame.RunFrames(2);
			panel.GetTabByIndex(2).GetChilds<JewelryElement>(true)[0].MaterialClick();
			Assert.Equal(JewelryCombinationInfoBlock.InfoState.ResearchLevelError, panel.GetTabByIndex(2).GetChilds<JewelryCombinationInfoBlock>(true)[0].CurrentState);

			// The academy's first rune combination research lets four runes combine into one of the next class.
			TestGame.CloseAll();
			PanelManager.OpenResearches(1);
			BuildingPanel academy = TestGame.Opened<BuildingPanel>();
			academy.GetTabByIndex(1).GetChilds<ResearchClassListItem>(true).Find(i => i.Class == ResearchClass.Economy).Click();
			academy.GetTabByIndex(1).GetChilds<ResearchTreeItem<ResearchType>>(true)[0].Select(ResearchType.OrnamentRuneCombination1);
			academy.GetTabByIndex(1).GetChilds<ResearchImproveBlock>(true)[0].DonateImproveClick();
			TestGame.RunFramesUntil(() => DataHelper.GetUserResearchLevel(ResearchType.OrnamentRuneCombination1) == 1);
			TestGame.CloseAll();
			PanelManager.OpenRuneShop();
			panel = TestGame.Opened<BuildingPanel>();
			panel.SetTab(2);
			TestGame.RunFrames(2);
			panel.GetTabByIndex(2).GetChilds<JewelryElement>(true)[0].MaterialClick();
			panel.GetTabByIndex(2).GetChilds<JewelryCombinationBlock>(true)[0].CombineClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Runes[1].Classes.ContainsKey(MaterialClassType.Usual) && CoreBase.Game.User.Runes[1].Classes[MaterialClassType.Usual] == 1);
		}

		/// <summary>Starts the game and has the server add a building of the type to city 1 unless it stands there, on its plot (key "b" and the type).</summary>
		private static void Build(BuildingType type)
		{
			TestGame.Start();
			int id = (int)type;
			if (DataHelper.GetBuildingByType(type, 1) != null)
				return;
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":" + id + ",\"bkk\":\"b" + id + "\",\"l\":1,\"pid\":" + id + ",\"r\":0}]}");
		}
	}
}
