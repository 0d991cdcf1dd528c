using System.Linq;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The city, economy, hero and equipment jobs (1-20 of shared/analysis/jobs.md): each screen opened through
	/// PanelManager in the started game, on data the test puts in as server messages.
	/// </summary>
	[Collection("PlayerLoop")]
	public class CityJobsTests
	{
		[Fact]
		public void Job01NewPlayerStartsFromTheFirstGameScreenAndIsAskedTheTermsOnce()
		{
			TestGame.Start();
			try
			{
				// A new login id is offered a new game or a restore; a restore closed unused logs in nowhere.
				TestGame.ToFirstGame();
				Ngui.gui.FirstGamePanel.RestoreClick();
				var restore = TestGame.Opened<Social.RestoreOnStartPanel>();
				Assert.Equal(new[] { "Facebook", "Google Play Games", "Game Center" }, restore.GetChilds<CommonButton>(true).Select(button => button.Text));
				restore.CloseClick();
				TestGame.RunFrames(20);
				Assert.False(CoreBase.Game.IsStarted);
				Assert.True(Ngui.gui.FirstGamePanel.Visible);

				// The new game logs in, and the terms stay until accepted.
				Ngui.gui.FirstGamePanel.NewGameClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted);
				var terms = TestGame.Opened<TermsOfUseDialog>();
				terms.CloseClick();
				TestGame.RunFrames(3);
				Assert.Same(terms, PanelManager.Instance.ActivePanel);
				// The accepted version goes to the server.
				TestGame.Logged(terms.AcceptClick, "> [{\"e\":\"act.tou\",\"v\":1}]");
				Assert.Equal(0, PanelManager.Instance.GetPanelsCount());

				// The next start knows the player: it logs in without the first-game screen, and the server kept the accepted terms.
				bool offered = false;
				CoreBase.Instance.BeginGame();
				TestGame.RunFramesUntil(() => (offered |= Ngui.gui.FirstGamePanel.Visible) || CoreBase.Game.IsStarted && !Ngui.gui.LoadScreenPanel.Visible);
				Assert.False(offered);
				TestGame.RunFrames(10);
				Assert.Null(PanelManager.Instance.GetPanel<TermsOfUseDialog>());
			}
			finally
			{
				TestGame.Start();
			}
		}

		[Fact]
		public void Job02SocialPanelShowsTheLinksTheServerReports()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"usr.bgu\",\"fb\":true,\"gp\":false,\"gc\":false}");
			PanelManager.OpenSocialPanel();

			var social = TestGame.Opened<Social.SocialPanel>();
			Assert.Equal(Language.GameAccountConnection_Dialog.LinkUnlink_Captoin, social.CaptionText);
			Assert.Contains("Facebook: " + Language.GameAccountConnection_Dialog.LinkUnlink_AccountLinked, social.Texts);
			Assert.Contains("Google Play Games: " + Language.GameAccountConnection_Dialog.LinkUnlink_AccountUnlinked, social.Texts);
		}

		/// <summary>
		/// Facebook and Google Play Games links, a restore by a service linked to nobody, then by a linked one.
		/// </summary>
		[Fact]
		public void Job02LinksRestoreTheLinkedPlayerInANewGameAndAnUnlinkedServiceWarns()
		{
			TestGame.Start();
			try
			{
				TestGame.LogInTo();
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				TestGame.RunFrames(10);
				CoreBase.Server.User.ChangeName("Ragnar", true);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.Name == "Ragnar");
				PanelManager.OpenSocialPanel();
				TestGame.Opened<Social.SocialPanel>().LinkClick();
				TestGame.Opened<Social.LinkPanel>().LinkClick(Braredex.Vikings.Server.API.BindingService.Facebook);
				TestGame.RunFramesUntil(() => CoreBase.Game.SocialManager.IsFacebookLinked);
				PanelManager.OpenSocialPanel();
				TestGame.Opened<Social.SocialPanel>().LinkClick();
				TestGame.Opened<Social.LinkPanel>().LinkClick(Braredex.Vikings.Server.API.BindingService.GooglePlayGames);
				TestGame.RunFramesUntil(() => CoreBase.Game.SocialManager.State.IsPlayGames);

				// The profile deleted, the new game restores the linked player from the first-game screen; a service
				// linked to nobody gets the unknown-user warning, and the screen stays.
				CoreBase.Server.User.DeleteProfile();
				TestGame.RunFramesUntil(() => !CoreBase.Game.IsStarted && Ngui.gui.FirstGamePanel.Visible);
				Ngui.gui.FirstGamePanel.RestoreClick();
				TestGame.Opened<Social.RestoreOnStartPanel>().RestoreClick(Braredex.Vikings.Server.API.BindingService.GameCenter);
				Assert.Equal((string)Language.Message.Warnings[29], TestGame.Opened<AlertDialog>().Data.Get<string>("text"));
				PanelManager.Back();
				Ngui.gui.FirstGamePanel.RestoreClick();
				TestGame.Opened<Social.RestoreOnStartPanel>().RestoreClick(Braredex.Vikings.Server.API.BindingService.GooglePlayGames);
				TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted && CoreBase.Game.SocialManager.State != null);
				Assert.Equal("Ragnar", CoreBase.Game.User.Name);
				Assert.True(CoreBase.Game.SocialManager.IsFacebookLinked && CoreBase.Game.SocialManager.State.IsPlayGames);
			}
			finally
			{
				TestGame.Start();
			}
		}

		[Fact]
		public void Job03ProfileShowsThePlayerAndTheCity()
		{
			TestGame.Start();
			PanelManager.OpenPlayerProfile();

			var panel = TestGame.Opened<BuildingPanel>();
			TestGame.RunFrames(10);
			Assert.Equal(DictionaryInfo.BuildingType.Castle, panel.GetBuildingType());
			var info = panel.GetTabByIndex(1).GetChilds<ProfileInfoBlock>(true).Single();
			Assert.Equal(CoreBase.Game.User.Name, info.UserName);
			Assert.Equal("Hedeby", panel.GetTabByIndex(1).GetChilds<TownInfoBlock>(true).Single().CityName);

			// A rename and an avatar change bought with gold go to the server, whose answers reach the profile.
			info.ClickChangeName();
			var rename = TestGame.Opened<ChangePlayerNamePanel>();
			rename.Name = "Harald";
			rename.ApplyClick();
			TestGame.RunFramesUntil(() => info.UserName == "Harald");
			info.ClickChangeAvatar();
			var block = TestGame.Opened<ChangePlayerAvatarPanel>().GetChilds<ChangePlayerAvatarBlock>(true).Single();
			block.GetType().GetMethod("AvatarClick").Invoke(block, new object[] { 3 });
			block.BuyAndUseClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Avatar == "GUI/Avatars/avatar_3");
		}

		[Fact]
		public void Job03RenameAndAvatarChangeCostTheirItemsPriceThatThePlayerMustHave()
		{
			TestGame.Start();
			info().ClickChangeAvatar();
			Assert.Equal(100, TestGame.Opened<ChangePlayerAvatarPanel>().GetChilds<ChangePlayerAvatarBlock>(true).Single().Price);
			TestGame.CloseAll();

			info().ClickChangeName();
			var rename = TestGame.Opened<ChangePlayerNamePanel>();
			Assert.Equal(200, rename.Price);
			long money = CoreBase.Game.User.Money;
			TestGame.Receive("{\"e\":\"usr.mny\",\"mny\":150}");
			rename.Name = "Harald";
			rename.ApplyClick();
			Assert.Equal(Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, TestGame.Opened<AlertDialog>().Data.Get<string>("text"));
			TestGame.Receive("{\"e\":\"usr.mny\",\"mny\":" + money + "}");

			ProfileInfoBlock info()
			{
				PanelManager.OpenPlayerProfile();
				DynamicControl tab = TestGame.Opened<BuildingPanel>().GetTabByIndex(1);
				TestGame.RunFramesUntil(() => tab.GetChilds<ProfileInfoBlock>(true).Count == 1);
				return tab.GetChilds<ProfileInfoBlock>(true).Single();
			}
		}

		[Fact]
		public void Job04PowerStatisticsOpenFromTheHudsPower()
		{
			TestGame.Start();
			try
			{
				// A player past the tutorial, on a stand-in of his own whose statistics no other test's buildings raise.
				TestGame.LogInTo(state => state.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 }, { \"qid\": 974 } ]"));
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				Assert.Equal("120", PowerTab().MaxPower);

				// A wood field built and upgraded: its improve panel shows the next level's hero xp and power (10 and 5, then 20 and 10).
				TestGame.CloseAll();
				var city = CoreBase.Game.User.GetCity(1);
				PanelManager.OpenPlacementPanel(1, 3);
				TestGame.Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true).Single(item => item.Building.Type == DictionaryInfo.BuildingType.Wood).Click();
				for (int level = 1; level <= 2; level++)
				{
					var panel = TestGame.Opened<BuildingPanel>();
					TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
					var rewards = panel.GetTabByIndex(0).GetChilds<BuildingBonusItem>(true);
					Assert.EndsWith("+" + 10 * level + "[-]", rewards.Single(item => item.BonusText == Language.RewardForBuildingsImprovement.HeroXp).CurrentBonusValue);
					Assert.EndsWith("+" + 5 * level + "[-]", rewards.Single(item => item.BonusText == Language.RewardForBuildingsImprovement.Power).CurrentBonusValue);
					panel.GetTabByIndex(0).GetChilds<BuildingImproveBlock>(true).Single().ImproveClick();
					TestGame.RunFramesUntil(() => Ngui.gui.ProgressWidget.Items.OfType<BuildingProgressItem>().Any(item => item.QueueData.PlacementId == 3 && item.FreeBoostEnabled) && !Server.BasePlugin.IsWaitCommand);
					Ngui.gui.ProgressWidget.Items.OfType<BuildingProgressItem>().Single(item => item.QueueData.PlacementId == 3).FreeAccelerate();
					// The level's power and hero xp are given whole: 125 and 10, then 135 and 30.
					TestGame.RunFramesUntil(() => city.Buildings.Values.Any(built => built.PlacementId == 3 && built.Level == level) && CoreBase.Game.User.Power == 120 + 5 * level * (level + 1) / 2);
					TestGame.RunFramesUntil(() => city.Hero.Xp == 10 * level * (level + 1) / 2);
					TestGame.CloseAll();
					PanelManager.OpenBuildingPanel(city.Buildings.Values.Single(built => built.PlacementId == 3));
				}

				// Destroyed with a torch bought for gold, the power falls back; the maximum stays at the highest reached.
				TestGame.CloseAll();
				CoreBase.Server.Building.Delete(1, city.Buildings.Values.Single(built => built.PlacementId == 3).Key, true, true);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.Power == 120);
				Assert.Equal("135", PowerTab().MaxPower);

				// Ten warriors on a march, who eat as well, five dismissed and one wounded healed, who eats again;
				var warrior = (Braredex.Vikings.Server.API.Dictionary.UnitId)1;
				CoreBase.Server.March.Send(1, Braredex.Vikings.Server.API.MarchType.Attack, new Point(123, 78, 1), new System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, long> { [warrior] = 10 }, false);
				TestGame.RunFramesUntil(() => city.Units[warrior].Count == 90 && !Server.BasePlugin.IsWaitCommand);
				CoreBase.Server.Unit.Remove(1, warrior, 5);
				TestGame.RunFramesUntil(() => city.Units[warrior].Count == 85 && !Server.BasePlugin.IsWaitCommand);
				CoreBase.Server.Recovery.Recover(1, new System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, long> { [warrior] = 1 }, Braredex.Vikings.Server.API.Dictionary.ObtainType.Resources);
				TestGame.RunFramesUntil(() => city.Units[warrior].Count == 86 && !Server.BasePlugin.IsWaitCommand);

				// the 600 wood and 600 food the two levels took are counted as spent on construction, in all spent, and in food's spending;
				TestGame.CloseAll();
				PanelManager.OpenBuildingPanel(Castle(), 2, statisticTab: 0);
				var statistics = (CastleStatisticsContent)TestGame.Opened<BuildingPanel>().GetTabByIndex(2);
				TestGame.RunFramesUntil(() => statistics.GetChilds<EconomyDetailButtons>(true).Count > 0);
				Assert.Equal("1,200", statistics.GetChilds<DetailTownStatisticValue>(true).Single(row => row.Caption == Language.NewStrongholdStatistics.spentOnConstruction).Value);
				Assert.Equal("1,200", statistics.GetChilds<DetailTownStatisticHead>(true).Single(head => head.Caption == Language.Stronghold_Statistics_Looted_Screen.SpentResources).Value);
				statistics.GetChilds<ResourceStatisticsTileBlock>(true)[0].Click();
				TestGame.RunFramesUntil(() => statistics.GetChilds<ResourceDetailStatistics>(true).Any(detail => detail.Visible));
				var food = statistics.GetChilds<ResourceDetailStatistics>(true).Single().GetChilds<DetailTownStatisticValue>(true);
				Assert.Equal("600", food.Single(row => row.Caption == string.Format(Language.NewStrongholdStatistics.ResourcesStatList[4], Language.Stronghold_Statistics_Looted_Screen.Food)).Value);
				// the army's 166 units eat the dictionary's upkeep, 3.6 food an hour each, of the city's 3,600: the head reads what is left.
				Assert.Equal("[ff0000]-598[-]", food.Single(row => row.Caption == Language.Stronghold_Statistics_AnyResourse_Screen.ConsumptionOfFoodByArmy).Value);
				// The warriors' row: their 96, home and marching, at 3.6 an hour each.
				Assert.Equal("[ff0000]-346[-]", food.Single(row => row.Caption == CoreBase.Game.Dictionary.Units[warrior].Name).Value);
				Assert.Equal("3,600", food.Single(row => row.Caption == Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour).Value);
				Assert.Equal("[553615]3,002[-]", statistics.GetChilds<ResourceDetailStatistics>(true).Single().GetChilds<DetailTownStatisticHeadResource>(true).Single(head => head.Caption == Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHourStatistics).Value);
				// The food grows: the top bar's food keeps its plain colour.
				Assert.StartsWith("[92907B]", Ngui.gui.ResourcesPanel.Food);
			}
			finally
			{
				TestGame.Start();
			}
		}

		private static PowerStatisticTab PowerTab()
		{
			TestGame.CloseAll();
			Ngui.gui.UpPanel.PowerClickHandler();
			var statistics = (CastleStatisticsContent)TestGame.Opened<BuildingPanel>().GetTabByIndex(2);
			TestGame.RunFramesUntil(() => statistics.GetChilds<DetailTownStatisticHead>(true).Count > 0);
			var power = statistics.GetChilds<PowerStatisticTab>(true).Single();
			Assert.True(power.Visible);
			return power;
		}

		[Fact]
		public void Job04ProductionHeadIsNeverBelowTheSumOfItsRows()
		{
			TestGame.Start();
			PanelManager.OpenBuildingPanel(Castle(), 2, statisticTab: 0);

			var statistics = (CastleStatisticsContent)TestGame.Opened<BuildingPanel>().GetTabByIndex(2);
			var economy = statistics.GetChilds<EconomyStatisticTab>(true).Single();
			TestGame.RunFramesUntil(() => economy.GetChilds<DetailTownStatisticHead>(true).Count > 0);
			// The server's total (900) is below what the city produced (1,000): the head shows the rows' sum.
			Assert.Equal("1,000", economy.GetChilds<DetailTownStatisticHead>(true)[0].Value);
			// Above the rows, a tile for each of the five resources with the city's gain an hour (food's less the army's upkeep).
			int upkeep = CoreBase.Game.User.CurrentCity.Resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.Food].UnitsGainHour;
			Assert.Equal(new[] { (3600 - upkeep).ToString("N0", System.Globalization.CultureInfo.InvariantCulture), "1,800", "1,800", "720", "360" }, economy.GetChilds<ResourceStatisticsTileBlock>(true).Select(tile => tile.Value));
			// The wood tile opens the wood's details, headed by its icon.
			economy.GetChilds<ResourceStatisticsTileBlock>(true)[1].Click();
			Assert.Equal("icon_18_wood_production", statistics.GetChilds<DetailTownStatisticHeadResource>(true).First().Image);
		}

		[Fact]
		public void Job04TheCastlesProfileAndStatisticsAreThePlayersOwnWhileAnothersAreOnTheirWay()
		{
			TestGame.Start();
			// Lagertha's statistics, asked for just before the castle opens, come before the player's own.
			CoreBase.Game.EnemyManager.RequestStatistic(2);
			PanelManager.OpenBuildingPanel(Castle(), 2, statisticTab: 0);
			var panel = TestGame.Opened<BuildingPanel>();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			// The statistics tab shows what his city produced, and the profile his time in the game (Lagertha's statistics have neither).
			Assert.Equal("1,000", panel.GetTabByIndex(2).GetChilds<DetailTownStatisticHead>(true)[0].Value);
			Assert.NotNull(panel.GetTabByIndex(1).GetChilds<ProfileInfoBlock>(true).Single().DaysInGame);
		}

		[Fact]
		public void Job05BottomBarOpensTheMainMenuAndSwitchesToTheWorldAndBack()
		{
			TestGame.Start();
			// The bottom bar's buttons, as the player taps them.
			Ngui.gui.BottomPanel.MenuClick();

			MainMenuPanel menu = TestGame.Opened<MainMenuPanel>();
			Assert.IsType<Veltelix.MainMenuPanel>(menu);
			Assert.Equal(Language.BottomPanel.Menu, menu.Caption);
			Assert.Equal(25, menu.GetChilds<MainMenuBlockItem>(true).Count);

			TestGame.CloseAll();
			Ngui.gui.BottomPanel.CityWorldClick();
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.World && !ViewSwitcher.Instance.IsSwitching);
			Ngui.gui.BottomPanel.CityWorldClick();
			TestGame.RunFramesUntil(() => ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && !ViewSwitcher.Instance.IsSwitching);
		}

		[Fact]
		public void Job06PlotShopOffersWhatThePlotTakesAndTheCityLacks()
		{
			TestGame.Start();
			// A tap on the free resource plot 3 in the city, outside building mode.
			TestGame.RunFramesUntil(() => UnityEngine.GameObject.Find("pl3_tResource") != null);
			UnityEngine.GameObject.Find("pl3_tResource").GetComponent<CellView>().OnClick();

			var shop = TestGame.Opened<BuildingsStorePanel>();
			Assert.Equal(Language.Buildings_Store_Dialog.WindowName, shop.Caption);
			var offered = shop.GetChilds<BuildingsStoreItem>(true).Select(item => item.Building.Type).ToList();
			Assert.Contains(DictionaryInfo.BuildingType.Wood, offered);
			Assert.Contains(DictionaryInfo.BuildingType.Food, offered);
			// The castle and the wall stand already; the barracks, hospital and academy take fixed plots.
			Assert.DoesNotContain(DictionaryInfo.BuildingType.Castle, offered);
			Assert.DoesNotContain(DictionaryInfo.BuildingType.Wall, offered);
			Assert.DoesNotContain(DictionaryInfo.BuildingType.Barracks, offered);
		}

		[Fact]
		public void Job06ChoosingABuildingForAPlotStartsItsConstructionThatTheFreeSpeedupCompletes()
		{
			TestGame.Start();
			PanelManager.OpenPlacementPanel(1, 5);
			TestGame.Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true)
				.Single(item => item.Building.Type == DictionaryInfo.BuildingType.Food).Click();

			var panel = TestGame.Opened<BuildingPanel>();
			Assert.Equal(DictionaryInfo.BuildingType.Food, panel.GetBuildingType());
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			var improve = panel.GetTabByIndex(0).GetChilds<BuildingImproveBlock>(true).Single();
			double wood = DataHelper.GetResourceCountInDouble(Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood);
			var city = CoreBase.Game.User.GetCity(1);
			int food = city.Resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.Food].GainHour;
			double power = CoreBase.Game.User.Power;
			improve.ImproveClick();
			TestGame.RunFramesUntil(() => city.BuildingsQueue.Values.Any(queued => queued.PlacementId == 5));
			Assert.Equal(DictionaryInfo.BuildingType.Food, city.BuildingsQueue.Values.Single(queued => queued.PlacementId == 5).Building.Type);
			// The level's 100 wood is taken; the store's panel offers the building no more and shows its construction.
			TestGame.RunFramesUntil(() => DataHelper.GetResourceCountInDouble(Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood) < wood - 90);
			TestGame.RunFramesUntil(() => !improve.Visible && panel.GetTabByIndex(0).GetChilds<BuildingProgressBlock>(true).Single().Visible);

			// A minute is left, less than the free speed-up's five: the HUD's free speed-up completes the construction.
			var progress = Ngui.gui.ProgressWidget.Items.OfType<BuildingProgressItem>().Single(item => item.QueueData.PlacementId == 5);
			TestGame.RunFramesUntil(() => progress.FreeBoostEnabled && !Server.BasePlugin.IsWaitCommand);
			// Its row counts the seconds down.
			TestGame.RunFramesUntil(() => progress.RemainingTime == System.Math.Ceiling(progress.TimerData.RemainingTime) + Language.Common.Timer_Second);
			progress.FreeAccelerate();
			TestGame.RunFramesUntil(() => city.Buildings.Values.Any(built => built.PlacementId == 5 && built.Level == 1));
			// Built, the field raises the city's food an hour by its level's bonus (0.25 a second) and the player's power by its level's;
			TestGame.RunFramesUntil(() => city.Resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.Food].GainHour == food + 900 && CoreBase.Game.User.Power == power + 5);
			// destroyed with a torch bought for gold, it takes them back.
			CoreBase.Server.Building.Delete(1, city.Buildings.Values.Single(built => built.PlacementId == 5).Key, true, true);
			TestGame.RunFramesUntil(() => city.Resources[Braredex.Vikings.Server.API.Dictionary.ResourceType.Food].GainHour == food && CoreBase.Game.User.Power == power);
		}

		[Fact]
		public void Job06DestroyingAFieldAppliesATorchOnceThePlayerHasOne()
		{
			TestGame.Start();
			try
			{
				// A player past the tutorial whose city has a wood field.
				TestGame.LogInTo(state => state.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 }, { \"qid\": 974 } ]")
					.Replace("{ \"bid\": 2, \"bkk\": \"8\", \"l\": 1, \"pid\": 8, \"r\": 0 }", "{ \"bid\": 2, \"bkk\": \"8\", \"l\": 1, \"pid\": 8, \"r\": 0 }, { \"bid\": 3, \"bkk\": \"w6\", \"l\": 1, \"pid\": 4, \"r\": 0 }"));
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				// A tap on the field in the city, then its remove block.
				TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Wood) != null && !ViewSwitcher.Instance.IsSwitching);
				var field = CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Wood);
				// Its skin is listed in files.json: the blank placeholder loads with its sprite, no empty building stands in.
				TestGame.RunFramesUntil(() => field.IsLoaded);
				Assert.NotNull(field.SpriteRndr);
				field.OnClick();
				TestGame.Opened<BuildingPanel>().GetTabByIndex(0).GetChilds<BuildingRemoveBlock>(true).Single().RemoveClick();

				var destroy = TestGame.Opened<DeleteBuildingDialog>().GetChilds<DeleteBuildingDestroyBlock>(true).Single();
				Assert.False(destroy.IsTorches);
				// A torch bought (30 gold), then applied: the field is gone at once and the torch used up.
				long money = CoreBase.Game.User.Money;
				CoreBase.Server.Item.BuyItem(40);
				TestGame.RunFramesUntil(() => destroy.IsTorches && !Server.BasePlugin.IsWaitCommand);
				destroy.ApplyClick();
				TestGame.RunFramesUntil(() => !CoreBase.Game.User.GetCity(1).Buildings.Values.Any(built => built.PlacementId == 4) && !(PanelManager.Instance.ActivePanel is DeleteBuildingDialog));
				Assert.Equal(money - 30, CoreBase.Game.User.Money);
				Assert.Equal(0, DataHelper.GetUserItem(Braredex.Vikings.Server.API.Dictionary.ItemType.Destruction)?.Count ?? 0);
			}
			finally
			{
				TestGame.Start();
			}
		}

		[Fact]
		public void Job06BusyBuilderOpensTheInProcessDialogWhoseSecondBuilderBuildsTwoAtOnce()
		{
			TestGame.Start();
			var city = CoreBase.Game.User.GetCity(1);
			int parallel = (int)Braredex.Vikings.Server.API.Dictionary.BoostType.ParallelBuilding;
			TestGame.Receive("{\"e\":\"bst.del\",\"bst\":[{\"bid\":" + parallel + "}]}");
			TestGame.Receive("{\"e\":\"rss.upd\",\"cid\":1,\"rss\":[{\"rid\":1,\"v\":9000,\"g\":0,\"t\":0,\"c\":10000},{\"rid\":4,\"v\":9000,\"g\":0,\"t\":0,\"c\":10000}]}");
			// The castle is upgraded, so the only builder is busy when the wall is to be improved.
			TestGame.Receive("{\"e\":\"blq.add\",\"cid\":1,\"blq\":[{\"bid\":1,\"bkk\":\"1\",\"l\":2,\"pid\":1,\"r\":0,\"ckk\":\"busy\",\"t\":600,\"s\":600}]}");
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Wall) != null);
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Wall).OnClick();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			TestGame.Opened<BuildingPanel>().GetTabByIndex(0).GetChilds<BuildingImproveBlock>(true).Single().ImproveClick();

			// The dialog offers the second builder, whose item is bought and used there.
			TestGame.Opened<BuildingIsInProcessDialog>().GetChilds<BuildingIsInProgressWithSecondBuilder>(true).Single().HireClick();
			TestGame.Opened<HireSecondBuilderPanel>().GetChilds<ResourceItem>(true).Single().BuyAndUse();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Boosts.ContainsKey((Braredex.Vikings.Server.API.Dictionary.BoostType)parallel) && !Server.BasePlugin.IsWaitCommand);
			TestGame.CloseAll();
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Wall).OnClick();
			TestGame.Opened<BuildingPanel>().GetTabByIndex(0).GetChilds<BuildingImproveBlock>(true).Single().ImproveClick();
			Assert.IsType<BuildingPanel>(PanelManager.Instance.ActivePanel);
			TestGame.RunFramesUntil(() => city.BuildingsQueue.Count == 2);
			// Both builders busy: the dialog offers no second builder again.
			Assert.False(CoreBase.Game.BuildingManager.CheckBuildingTask(1));
			Assert.False(TestGame.Opened<BuildingIsInProcessDialog>().GetChilds<BuildingIsInProgressWithSecondBuilder>(true).Single().HireVisible);
			PanelManager.Back();

			// The castle's upgrade ends, the wall's is completed, and the second builder goes.
			TestGame.Receive("{\"e\":\"blq.del\",\"cid\":1,\"blq\":[{\"ckk\":\"busy\"}]}");
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			CoreBase.Server.Building.Complete(1, city.BuildingsQueue.Keys.Single());
			TestGame.RunFramesUntil(() => city.BuildingsQueue.Count == 0);
			TestGame.Receive("{\"e\":\"bst.del\",\"bst\":[{\"bid\":" + parallel + "}]}");
		}

		[Fact]
		public void Job06AFieldPulledDownShowsItsDemolitionAndTakesItsPanelAlong()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":3,\"bkk\":\"w6\",\"l\":1,\"pid\":4,\"r\":0}]}");
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Wood) != null);
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Wood).OnClick();
			var panel = TestGame.Opened<BuildingPanel>();
			var info = panel.GetTabByIndex(0);

			// While it is dismantled, its progress stands in place of the upgrade and the remove offer.
			TestGame.Receive("{\"e\":\"drq.add\",\"cid\":1,\"drq\":[{\"bid\":3,\"bkk\":\"w6\",\"l\":1,\"pid\":4,\"r\":0,\"dkk\":\"d7\",\"t\":30,\"s\":30}]}");
			TestGame.RunFramesUntil(() => info.GetChilds<BuildingProgressBlock>(true).Single().Visible);
			Assert.False(info.GetChilds<BuildingImproveBlock>(true).Single().Visible);
			Assert.False(info.GetChilds<BuildingRemoveBlock>(true).Single().Visible);
			// The only builder pulls it down: the busy dialog names the demolition, and its speed-up is the demolition's.
			Assert.False(CoreBase.Game.BuildingManager.CheckBuildingTask(1));
			var busy = TestGame.Opened<BuildingIsInProcessDialog>().GetChilds<BuildingIsInProgressWithSecondBuilder>(true).Single();
			Assert.Equal(string.Format(Language.City_Dialog.DemolishingBuilding, DataHelper.GetBuildingName(3)), busy.Text);
			busy.SpeedUpClick();
			var speedup = TestGame.Opened<BuildingSpeedupPanel>();
			Assert.True(speedup.Data.Get<bool>("isDestroy"));
			// A demolition has no free completion: its 30 seconds left offer no free speed-up.
			var block = speedup.GetChilds<BuildingSpeedupBlock>(true).Single();
			TestGame.RunFramesUntil(() => block.RemainingTime > 0);
			Assert.False(block.FreeBoostEnabled);
			PanelManager.Back();
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel == panel);
			TestGame.Receive("{\"e\":\"drq.del\",\"cid\":1,\"drq\":[{\"bid\":3,\"bkk\":\"w6\",\"dkk\":\"d7\"}]}");
			TestGame.Receive("{\"e\":\"bld.del\",\"cid\":1,\"bld\":[{\"bid\":3,\"bkk\":\"w6\",\"pid\":4}]}");
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel != panel);
		}

		[Fact]
		public void Job07TooLittleFoodForTheCastleOpensTheShopWhoseFoodRaisesTheCounter()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"rss.upd\",\"cid\":1,\"rss\":[{\"rid\":4,\"v\":100,\"g\":0,\"t\":0,\"c\":10000}]}");
			ResourcesPanel counters = Ngui.gui.ResourcesPanel;
			TestGame.RunFramesUntil(() => counters.Food == "[92907B]100[-]");
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Castle) != null);
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Castle).OnClick();
			var improve = TestGame.Opened<BuildingPanel>().GetTabByIndex(0).GetChilds<BuildingImproveBlock>(true).Single();

			// The next level takes 500 food: the upgrade is refused and the shop offers the food that covers it.
			Assert.Equal("[FF0000]500[-]", improve.FoodPrice);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			improve.ImproveClick();
			var items = TestGame.Opened<ResourcesShopPanel>().GetChilds<ResourceItem>(true);
			Assert.Equal(new[] { 41, 42 }, items.Select(item => item.Item.Id));
			Assert.True(items[0].SuitableMarkVisible && items[0].Selected);
			long money = CoreBase.Game.User.Money;
			items[0].BuyAndUse();
			TestGame.RunFramesUntil(() => counters.Food != "[92907B]100[-]");
			Assert.True(CoreBase.Game.User.Money < money);
			Assert.True(DataHelper.GetResourceCountInDouble(Braredex.Vikings.Server.API.Dictionary.ResourceType.Food) >= 1000);
			// The HUD's wood counter opens the shop of the wood items.
			TestGame.CloseAll();
			Ngui.gui.UpPanel.OpenBuyWood();
			Assert.Equal(new[] { 21, 22 }, TestGame.Opened<SimpleResourcesShopPanel>().GetChilds<ResourceItem>(true).Select(item => item.Item.Id));
			// The stone counter's, the stone items.
			TestGame.CloseAll();
			Ngui.gui.UpPanel.OpenBuyStone();
			Assert.Equal(new[] { 23, 24 }, TestGame.Opened<SimpleResourcesShopPanel>().GetChilds<ResourceItem>(true).Select(item => item.Item.Id));
		}

		[Fact]
		public void Job08LearningAResearchPutsItsProgressInPlaceOfThePrice()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":2,\"bkk\":\"a8\",\"l\":1,\"pid\":8,\"r\":0}]}");
			// Menu, Research, the Economy class, then a research not learnt yet in its tree.
			PanelManager.ShowMainMenu();
			TestGame.Opened<MainMenuPanel>().GetChilds<MainMenuBlockItem>(true)
				.Single(item => item.Label == Language.Menu_Dialog.Research).ClickHandler();
			var panel = TestGame.Opened<BuildingPanel>();
			panel.GetTabByIndex(1).GetChilds<ResearchClassListItem>(true)
				.Single(item => item.Class == Braredex.Vikings.Server.API.Dictionary.ResearchClass.Economy).Click();
			panel.GetTabByIndex(1).GetChilds<ResearchTreeItem<Braredex.Vikings.Server.API.Dictionary.ResearchType>>(true).Single()
				.Select((Braredex.Vikings.Server.API.Dictionary.ResearchType)2);
			var improve = panel.GetTabByIndex(1).GetChilds<ResearchImproveBlock>(true).Single();
			var progress = panel.GetTabByIndex(1).GetChilds<ResearchProgressBlock>(true).Single();
			Assert.True(improve.Visible);
			Assert.False(progress.Visible);
			Assert.Equal(string.Format(Language.Researches_Dialog.CostOfResearch, 1), improve.ImproveText);
			var food = Braredex.Vikings.Server.API.Dictionary.ResourceType.Food;
			long price = DictionaryInfo.RecoveryUnitObtainsData.GetResources(
				DataHelper.GetUpgradeObtains((Braredex.Vikings.Server.API.Dictionary.ResearchType)2, 1).Virtual.Prices, 1)[food];
			// A click while an earlier request waits for its answer is ignored.
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			double before = DataHelper.GetResourceCountInDouble(food);
			improve.ImproveClick();
			TestGame.RunFramesUntil(() => progress.Visible);
			Assert.False(improve.Visible);
			Assert.Equal(Language.Researches_Dialog.ResearchInProgress, progress.Title);
			// Its price is taken from the city's food (give or take what it grows meanwhile).
			Assert.InRange(DataHelper.GetResourceCountInDouble(food), before - price - 10, before - price + 10);
		}

		[Fact]
		public void Job08TheResearchTabComesBackAfterTheResourceShop()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":2,\"bkk\":\"a8\",\"l\":1,\"pid\":8,\"r\":0}]}");
			TestGame.Receive("{\"e\":\"rss.upd\",\"cid\":1,\"rss\":[{\"rid\":4,\"v\":10,\"g\":0,\"t\":0,\"c\":10000}]}");
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Academy) != null);
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Academy).OnClick();
			var panel = TestGame.Opened<BuildingPanel>();
			panel.GetChilds<TabButton>(true).Find(t => t.Text == Language.Researches_Dialog.Tab_Research).Click();
			panel.GetTabByIndex(1).GetChilds<ResearchClassListItem>(true)
				.Single(item => item.Class == Braredex.Vikings.Server.API.Dictionary.ResearchClass.Economy).Click();
			panel.GetTabByIndex(1).GetChilds<ResearchTreeItem<Braredex.Vikings.Server.API.Dictionary.ResearchType>>(true).Single()
				.Select((Braredex.Vikings.Server.API.Dictionary.ResearchType)2);
			// Too little food: the shop opens over the panel, which is built again once the food is bought.
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			panel.GetTabByIndex(1).GetChilds<ResearchImproveBlock>(true).Single().ImproveClick();
			TestGame.Opened<ResourcesShopPanel>().GetChilds<ResourceItem>(true)[0].BuyAndUse();
			TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel is BuildingPanel && !Server.BasePlugin.IsWaitCommand);
			Assert.True(TestGame.Opened<BuildingPanel>().GetTabByIndex(1).Visible);
		}

		[Fact]
		public void Job08AResearchLearntForGoldCostsItsPriceAndIsLearntAtOnce()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":2,\"bkk\":\"a8\",\"l\":1,\"pid\":8,\"r\":0}]}");
			PanelManager.OpenResearches(1);
			var panel = TestGame.Opened<BuildingPanel>();
			panel.GetTabByIndex(1).GetChilds<ResearchClassListItem>(true)
				.Single(item => item.Class == Braredex.Vikings.Server.API.Dictionary.ResearchClass.Economy).Click();
			// The third economy research, which the other research tests leave alone.
			var research = (Braredex.Vikings.Server.API.Dictionary.ResearchType)3;
			panel.GetTabByIndex(1).GetChilds<ResearchTreeItem<Braredex.Vikings.Server.API.Dictionary.ResearchType>>(true).Single().Select(research);
			int level;
			CoreBase.Game.User.Research.TryGetValue(research, out level);
			long money = CoreBase.Game.User.Money;
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			panel.GetTabByIndex(1).GetChilds<ResearchImproveBlock>(true).Single().DonateImproveClick();

			TestGame.RunFramesUntil(() => CoreBase.Game.User.Research.ContainsKey(research) && CoreBase.Game.User.Research[research] == level + 1);
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Money == money - DataHelper.GetUpgradeMoney(research, level + 1));
		}

		[Fact]
		public void Job09BarracksListEveryUnitWithTheCountThePlayerHas()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":15,\"bkk\":\"k6\",\"l\":1,\"pid\":6,\"r\":0}]}");
			TestGame.Receive("{\"e\":\"unt.upd\",\"cid\":1,\"unt\":[{\"uid\":3,\"c\":70}]}");
			// A tap on the barracks in the city, whose art never loads.
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Barracks) != null);
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Barracks).OnClick();
			var panel = TestGame.Opened<BuildingPanel>();
			Assert.Equal(DictionaryInfo.BuildingType.Barracks, panel.GetBuildingType());
			panel.SetTab(1);

			var items = panel.GetTabByIndex(1).GetChilds<BarrackUnitListItem>(true);
			Assert.Equal(new[] { 1, 3, 6 }, items.Select(item => (int)item.Unit.Id));
			Assert.Equal(Language.BuildingInfo.YouHave + "70", items[1].YouHaveValue);
		}

		[Fact]
		public void Job09TrainingNoWarriorIsRefused()
		{
			TestGame.Start();
			PanelManager.OpenUnitDetails(1, (Braredex.Vikings.Server.API.Dictionary.UnitId)1, true, false, false, true);

			var train = TestGame.Opened<UnitPanel>().GetChilds<BarrackTrainBlock>(true).Single();
			Assert.Equal(0L, train.Slider.SelectedCount);
			train.ImproveClick();
			Assert.Equal(Language.Message.YouHaveToChooseAtLeast1Warrior, TestGame.Opened<AlertDialog>().TextProperty.GetValue());
		}

		[Fact]
		public void Job10HospitalHealsTheWoundedChosen()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":10,\"bkk\":\"h10\",\"l\":1,\"pid\":7,\"r\":0}]}");
			// A tap on the hospital in the city, then its healing tab.
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Hospital) != null);
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Hospital).OnClick();
			var panel = TestGame.Opened<BuildingPanel>();
			panel.SetTab(1);

			var hospital = (HospitalContent)panel.GetTabByIndex(1);
			var wounded = hospital.GetChilds<HospitalUnitItem>(true).Single();
			Assert.Equal(1, (int)wounded.UnitId);
			Assert.Equal(20L, wounded.MaxRecoverUnitsNumber);
			// The row's kill action dismisses 5 of them.
			wounded.KillClick();
			var kill = TestGame.Opened<HospitalKillDialog>().GetChilds<HospitalKillControl>(true).Single();
			Assert.Equal(20L, kill.Slider.SelectedCount);
			kill.Slider.SetSelectedCount(5);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			kill.KillClick();
			TestGame.RunFramesUntil(() => CoreBase.Game.User.RecoveryUnits[(Braredex.Vikings.Server.API.Dictionary.UnitId)1] == 15
				&& PanelManager.Instance.ActivePanel == panel);
			wounded = hospital.GetChilds<HospitalUnitItem>(true).Single();
			Assert.Equal(15L, wounded.MaxRecoverUnitsNumber);
			// The capacity block counts those chosen.
			HospitalCapacityBlock capacity = hospital.GetChilds<HospitalCapacityBlock>(true).Single();
			wounded.Slider.SetSelectedCount(5);
			Assert.Equal("5", capacity.SelectedUnitsText);
			capacity.SelectAllClick();
			Assert.Equal("15", capacity.SelectedUnitsText);
			Assert.Equal(15L, wounded.Slider.SelectedCount);
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			double food = DataHelper.GetResourceCountInDouble(Braredex.Vikings.Server.API.Dictionary.ResourceType.Food);
			// They are healed for resources, and the healing takes its hospital costs, 2 food a unit.
			Assert.Contains("\"oid\":" + (int)Braredex.Vikings.Server.API.Dictionary.ObtainType.Resources + "}]",
				TestGame.Logged(hospital.GetChilds<HospitalHealBlock>(true).Single().HealClick, "> [{\"e\":\"act.lzr\""));
			TestGame.RunFramesUntil(() => hospital.IsProgressActive && DataHelper.GetResourceCountInDouble(Braredex.Vikings.Server.API.Dictionary.ResourceType.Food) < food - 25);
			Assert.True(hospital.GetChilds<HospitalProgressContent>(true).Single().Visible);
		}

		[Fact]
		public void Job10HospitalResurrectsTheFallenChosen()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":10,\"bkk\":\"h10\",\"l\":1,\"pid\":7,\"r\":0}]}");
			TestGame.RunFramesUntil(() => CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Hospital) != null);
			CityView_v2.Instance.GetBuildingViewByType(DictionaryInfo.BuildingType.Hospital).OnClick();
			var panel = TestGame.Opened<BuildingPanel>();
			panel.SetTab(2);

			// The fallen the server sent at login; all chosen, and they rise in the resurrection queue for their gold price.
			var resurrection = (HospitalContentResurrection)panel.GetTabByIndex(2);
			Assert.Equal(10L, resurrection.GetChilds<HospitalUnitResurrectionItem>(true).Single().MaxRecoverUnitsNumber);
			var resurrect = resurrection.GetChilds<HospitalResurrectBlock>(true).Single();
			resurrect.SelectAllClick();
			long price = 10 * DataHelper.GetUpgradeMoney(CoreBase.Game.Dictionary.Units[(Braredex.Vikings.Server.API.Dictionary.UnitId)3].LazaretCosts);
			Assert.True(price > 0);
			Assert.Equal(price.ToString(), resurrect.DonatePrice);
			long money = CoreBase.Game.User.Money;
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			resurrect.ResurrectClick();
			TestGame.RunFramesUntil(() => DataHelper.GetResurrectionQueueData(1) != null && CoreBase.Game.User.Money == money - price);
			Assert.Empty(CoreBase.Game.User.ResurrectionUnits);

			// The tab's progress shows the resurrection, and its speed-up takes the hour's item off it.
			var progress = resurrection.GetChilds<HospitalUnderProgressBlock>(true).Single();
			TestGame.RunFramesUntil(() => progress.Title != null && progress.Title.Contains("10") && !Server.BasePlugin.IsWaitCommand);
			long units = CoreBase.Game.User.CurrentCity.Units[(Braredex.Vikings.Server.API.Dictionary.UnitId)3].Count;
			progress.BoostClick();
			TestGame.Opened<HospitalSpeedupPanel>().GetChilds<ResourceItem>(true).Find(item => item.Item.Id == 2).Use();
			TestGame.RunFramesUntil(() => DataHelper.GetResurrectionQueueData(1) == null
				&& CoreBase.Game.User.CurrentCity.Units[(Braredex.Vikings.Server.API.Dictionary.UnitId)3].Count == units + 10);
		}

		private static Data.BuildingData Castle()
		{
			return DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Castle, CoreBase.Game.User.CurrentCityId);
		}
	}
}
