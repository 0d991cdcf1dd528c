using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The bank, VIP, mail, chat, social, news, ratings, settings, help, tutorial and error jobs (47-61 of
	/// shared/analysis/jobs.md): each screen opened through PanelManager in the started game, on data the test puts
	/// in as server messages.
	/// </summary>
	[Collection("PlayerLoop")]
	public class CommunicationJobsTests
	{
		[Fact]
		public void Job47BankListsTheOffersAndAnUnpaidPurchaseGrantsNothing()
		{
			TestGame.Start();
			InAppBilling billing = InAppBilling.instance;
			TestGame.Receive("{\"e\":\"prd.add\",\"bnk\":[{\"pid\":\"gold1\",\"pkk\":\"sku.gold1\",\"p\":\"4.99\"}]}");
			TestGame.Receive("{\"e\":\"bnk.upd\",\"bnk\":[{\"ppi\":7,\"pid\":\"gold1\",\"tid\":1,\"m\":\"500\",\"am\":\"100\",\"p\":\"4.99\",\"sr\":1}]}");
			TestGame.RunFramesUntil(() => billing.PriceLoaded);
			long money = CoreBase.Game.User.Money;

			PanelManager.OpenBank();
			BankPanel.OfferItem offer = TestGame.Opened<BankPanel>().GetChilds<BankPanel.OfferItem>(true).Single();
			Assert.Equal(7, offer.Proposal.ProposalId);
			Assert.Equal("600", offer.Money);
			Assert.Equal(4.99f, offer.Proposal.Proposal);

			offer.BuyClick();
			Assert.True(billing.IsProcessing);
			TestGame.RunFramesUntil(() => !billing.IsProcessing);
			TestGame.RunFrames(5);
			Assert.Equal(money, CoreBase.Game.User.Money);
		}

		[Fact]
		public void Job47BankWithoutRegularLeavesTheRegularOffersOut()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"bnk.upd\",\"bnk\":[{\"ppi\":8,\"pid\":\"gold1\",\"tid\":1,\"m\":\"500\",\"p\":\"4.99\",\"sr\":2},{\"ppi\":9,\"pid\":\"gold2\",\"tid\":3,\"m\":\"900\",\"p\":\"9.99\",\"sr\":1}]}");
			PanelManager.OpenBank(0, true);
			Assert.Equal(new[] { 9 }, TestGame.Opened<BankPanel>().GetChilds<BankPanel.OfferItem>(true).Select(o => o.Proposal.ProposalId));
			PanelManager.OpenBank();
			Assert.Equal(new[] { 9, 8 }, TestGame.Opened<BankPanel>().GetChilds<BankPanel.OfferItem>(true).Select(o => o.Proposal.ProposalId));
		}

		[Fact]
		public void Job48VipAccountShowsTheServersStatus()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"vps.upd\",\"vps\":{\"id\":2,\"p\":250,\"sid\":1,\"t\":3600,\"s\":0}}");

			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountPanel>());
			VipStatusBlock status = TestGame.Opened<VipAccountPanel>().GetChilds<VipStatusBlock>(true).Single();
			Assert.Equal(string.Format(Language.Vip_Dialog.BonusesOfNLevel, 2), status.BonusCaptionText);
			Assert.True(status.IsActive);
			Assert.Equal(250, CoreBase.Game.User.VipPoints);
		}

		[Fact]
		public void Job49PromoCodeRewardListsItsGifts()
		{
			TestGame.Start();
			PanelManager.OpenPromocodePanel();
			PromocodePanel panel = TestGame.Opened<PromocodePanel>();
			panel.Code = " VIKING ";
			panel.InsertClick();
			TestGame.Receive("{\"e\":\"prm.suc\",\"prs\":[{\"pid\":2,\"v\":\"300\"}]}");

			PromocodeRewardPanel reward = TestGame.Opened<PromocodeRewardPanel>();
			Assert.Equal(Language.PromoCode.YouGotGiftsCaption, reward.Caption);
			Assert.Equal("+300", reward.GetChilds<ReportPresentItem>(true).Single().Count);
		}

		[Fact]
		public void Job49RateUsWaitsForItsSettingAndAStarAndTermsRunTheirAcceptance()
		{
			TestGame.Start();
			CoreBase.Params.RateUsEnabled = false;
			PanelManager.ShowRateUsDialog(1);
			TestGame.RunFrames(3);
			Assert.Equal(0, PanelManager.Instance.GetPanelsCount());
			CoreBase.Params.RateUsEnabled = true;
			PanelManager.ShowRateUsDialog(1);
			RateUsDialog rateUs = TestGame.Opened<RateUsDialog>();
			Assert.False(rateUs.SendEnabled);
			rateUs.Star4Click();
			Assert.True(rateUs.SendEnabled);

			int accepted = 0;
			PanelManager.OpenTermsOfUseDialog(() => accepted++);
			TestGame.Opened<TermsOfUseDialog>().AcceptClick();
			Assert.Equal(1, accepted);
		}

		[Fact]
		public void Job50MailListsTheServersSystemMail()
		{
			TestGame.Start();
			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			TestGame.Receive("{\"e\":\"mal.add\",\"mal\":[{\"mkk\":\"m50\",\"gid\":3,\"tid\":1,\"sid\":1,\"u\":true,\"tm\":1893456000,\"t\":\"Fleet\",\"ms\":\"The ships are ready.\"}]}");
			SystemMailListItem item = panel.GetChilds<SystemMailListItem>(true).Single(i => i.Mail.Key == "m50");
			Assert.Equal((string)Language.Types_Of_System_Messages.Title[1], item.Nickname);
			Assert.Equal("The ships are ready.", item.LastMessage);
			Assert.True(item.Unread);
		}

		[Fact]
		public void Job50RemovingAnOpenedMailShowsTheMailAboveIt()
		{
			TestGame.Start();
			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			TestGame.Receive("{\"e\":\"mal.add\",\"mal\":[{\"mkk\":\"n1\",\"gid\":3,\"tid\":1,\"sid\":1,\"tm\":1893456001,\"ms\":\"first\"},{\"mkk\":\"n2\",\"gid\":3,\"tid\":1,\"sid\":1,\"tm\":1893456002,\"ms\":\"second\"}]}");
			panel.GetChilds<SystemMailListItem>(true).Single(i => i.Mail.Key == "n1").Click();
			ReportMailNavigationBlock navigation = panel.GetChilds<ReportMailNavigationBlock>(true).Single();
			navigation.RemoveClick();
			Assert.Equal("n2", panel.Data.Get<Data.MailData>("mail").Key);
			Assert.DoesNotContain(panel.GetChilds<SystemMailListItem>(true), i => i.Mail.Key == "n1");
		}

		[Fact]
		public void Job51SharedSpyFailReportGivesItsReason()
		{
			TestGame.Start();
			var mail = new Data.ReportMailData(SimpleJson.JSON.Parse("{\"mkk\":\"r51\",\"gid\":1,\"tid\":6,\"fid\":2,\"tm\":1893456000,\"usr\":{\"uid\":2,\"fn\":\"Lagertha\"}}")) { IsFull = true, IsShared = true };
			var data = new PanelData();
			data.Set("mail", mail);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MailSharedPanel>(), data);
			MailDescriptionBlock block = TestGame.Opened<MailSharedPanel>().GetChilds<MailDescriptionBlock>(true).Single();
			Assert.Equal((string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Espionage[2], block.Reason);
		}

		[Fact]
		public void Job52ChatShowsTheKingdomsMessages()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"cht.add\",\"cht\":[{\"uid\":2,\"fn\":\"Lagertha\",\"rid\":1,\"id\":1,\"kid\":1,\"m\":\"Skal!\",\"t\":1767225600}]}");
			PanelManager.Instance.OpenPanel(typeof(ChatPanel), null, -1f);
			ChatPanel panel = TestGame.Opened<ChatPanel>();
			BaseMessage message = panel.GetChilds<CommonChatTab>(true).Single().GetChilds<BaseMessage>(true).Last();
			Assert.EndsWith(" Skal!", message.Message);
			Assert.Contains("Lagertha", message.Name);
		}

		[Fact]
		public void Job53ContactsAndBlacklistListTheServersPlayers()
		{
			TestGame.Start();
			TestGame.Receive("{\"e\":\"cnt.add\",\"cnt\":[{\"uid\":2,\"n\":\"Lagertha\",\"d\":\"shieldmaiden\"}]}");
			TestGame.Receive("{\"e\":\"blk.add\",\"blk\":[{\"uid\":8,\"n\":\"Rollo\",\"d\":\"traitor\"}]}");
			PanelManager.OpenBlackList();
			BlackListPanel panel = TestGame.Opened<BlackListPanel>();
			var items = panel.GetChilds<BlackListItemControl>(true);
			Assert.Contains(items, i => i is ContactsItem && i.UserName == "Lagertha");
			Assert.Contains(items, i => !(i is ContactsItem) && i.UserName == "Rollo" && i.Description == "traitor");
		}

		[Fact]
		public void Job54AnotherPlayersStatisticsOpenHisPanel()
		{
			TestGame.Start();
			Data.UserStatistic statistic = null;
			ParameterHandler<Data.UserStatistic> received = s => statistic = s;
			CoreBase.Game.EnemyManager.StatisticReceived += received;
			TestGame.Receive("{\"e\":\"usr.stt\",\"uid\":5,\"usr\":{\"uid\":5,\"fid\":2,\"ul\":4,\"fn\":\"Ivar\",\"ph\":\"2\",\"aln\":{\"aid\":0},\"lcn\":{\"lid\":3,\"lx\":90,\"ly\":60,\"kid\":1,\"ll\":4}},\"her\":{\"n\":\"Ubbe\",\"hid\":1,\"sid\":1,\"l\":2,\"skl\":[]},\"vl\":0,\"lv\":1767225600,\"stt\":[],\"rtn\":[]}");
			CoreBase.Game.EnemyManager.StatisticReceived -= received;
			PanelManager.ShowEnemyPlayerPanel(statistic);
			EnemyPlayerPanel panel = TestGame.Opened<EnemyPlayerPanel>();
			Assert.Equal("Ivar", panel.Caption);
			Assert.Single(panel.GetChilds<EnemyHeroTabControl>(true));
		}

		[Fact]
		public void Job55NewsWithoutItemsSaysSoAndUrgentNewsShowItsText()
		{
			TestGame.Start();
			PanelManager.OpenNews();
			NewsPanel news = TestGame.Opened<NewsPanel>();
			Assert.Equal(Language.News.NoNews, news.GetChilds<MessageBlock>(true).Single().Text);

			PanelManager.OpenUrgentNews(new NewsData(SimpleJson.JSON.Parse("{\"nid\":3,\"cap\":[{\"l\":\"en\",\"t\":\"Storm\"}],\"des\":[{\"l\":\"en\",\"t\":\"Ships stay in port.\"}]}")));
			UrgentNewsDialog urgent = TestGame.Opened<UrgentNewsDialog>();
			Assert.Equal("Storm\nShips stay in port.", urgent.Text);
			urgent.OkClick();
			Assert.True(urgent.News.Readed);
		}

		[Fact]
		public void Job56RatingsTakeTheTypeChosenInTheirDialog()
		{
			TestGame.Start();
			PanelManager.ShowRatings(1);
			RatingsPanel panel = TestGame.Opened<RatingsPanel>();
			Assert.Equal(LanguageHelper.GetRatingType(Braredex.Vikings.Server.API.RatingType.PowerUser), panel.TypeText);
			panel.TypeClick();
			TestGame.Opened<Gui.Ratings.RatingTypeDialog>().Select(Braredex.Vikings.Server.API.RatingType.Attack);
			Assert.Same(panel, TestGame.Opened<RatingsPanel>());
			Assert.Equal(Braredex.Vikings.Server.API.RatingType.Attack, panel.Type);
			Assert.Equal(LanguageHelper.GetRatingType(Braredex.Vikings.Server.API.RatingType.Attack), panel.TypeText);
		}

		[Fact]
		public void Job57ServerPopupBecomesANotificationWithItsPresents()
		{
			TestGame.Start();
			var popups = new System.Collections.Generic.List<Server.PopupEventData>();
			CoreBase.Game.PopupManager.Popup += popups.Add;
			TestGame.Receive("{\"e\":\"pop.add\",\"t\":9,\"prs\":[{\"pid\":3,\"iid\":2,\"v\":\"4\"}]}");
			TestGame.Receive("{\"e\":\"pop.add\",\"t\":9,\"prs\":[]}");
			CoreBase.Game.PopupManager.Popup -= popups.Add;
			Assert.Equal(2, popups.Count);
			Assert.Equal(9, popups[0].NotificationTypeID);
			Assert.Contains(Language.Message.Notifications[9].Value, popups[0].NotificationText);
			Assert.True(popups[0].isPresentsInclude);
			Assert.Equal(2, popups[0].NotificationPresents.Single().ItemId);
			Assert.False(popups[1].isPresentsInclude);
			// The HUD's notifications widget shows one of them at a time.
			TestGame.RunFramesUntil(() => Ngui.gui.NotificationsWidget.Items.Count == 1);
		}

		[Fact]
		public void Job58SettingsSwitchTheMusicAndOpenTheLanguages()
		{
			TestGame.Start();
			PanelManager.ShowSettings();
			SettingsControl settings = TestGame.Opened<SettingsPanel>().GetChilds<SettingsControl>(true).Single();
			Assert.Equal(SoundManager.IsMusicOn, settings.IsMusicOn);
			bool music = SoundManager.IsMusicOn;
			settings.ClickMusic(!music);
			Assert.Equal(!music, SoundManager.IsMusicOn);
			SoundManager.IsMusicOn = music;

			settings.ChangeLanguageClick();
			var list = TestGame.Opened<LanguageListDialog>();
			Assert.IsType<Veltelix.LanguageListDialog>(list);
			list.GetChilds<LanguageListItem>(true).Single(item => item.Language == "de").ClickTile();
			TestGame.Opened<LanguageApplyDialog>().ApplyClick();
			try
			{
				// Applied, the list closes back to the settings, which show the new language.
				Assert.Equal("de", LanguageInitializer.currentLang);
				TestGame.Opened<SettingsPanel>();
				Assert.Equal(LanguageInitializer.getLanguageName("de"), PanelManager.Instance.ActivePanel.GetChilds<SettingsControl>(true).Single().LanguageCaptionText);
			}
			finally
			{
				LanguageInitializer.ChangeLanguage(LanguageInitializer.DefaultLanguage);
			}
		}

		[Fact]
		public void Job59HelpAboutAndHowToPlayOpen()
		{
			TestGame.Start();
			PanelManager.OpenHelpDialog();
			Assert.Equal(Language.Menu_Dialog.Help, TestGame.Opened<HelpPanel>().Block.HelpText);
			PanelManager.OpenAboutGame();
			Assert.Equal("Version: " + UnityEngine.Application.version, TestGame.Opened<AboutGamePanel>().GetChilds<AboutGameBlock>(true).Single().VersionValue);
			PanelManager.OpenHowToPlayDialog();
			// The help page comes from main.json through the preloader.
			Assert.Equal("https://help.example/vikings/en/index.html", TestGame.Opened<HowToPlayPanel>().GetChilds<NativeBrowerControl>(true).Single().Url);
		}

		[Fact]
		public void Job60TutorialDialogShowsItsTextAndContinues()
		{
			TestGame.Start();
			int continued = 0;
			PanelManager.ShowTutorialDialog("Build a farm", "Go", () => continued++);
			TutorialContent content = TestGame.Opened<TutorialDialog>().GetChilds<TutorialContent>(true).Single();
			Assert.Equal("Build a farm", content.DescriptionText);
			Assert.Equal("Go", content.ContinueCaption);
			content.ContinueClick();
			Assert.Equal(1, continued);
		}

		[Fact]
		public void Job61ConnectionErrorShowsItsCodeAndRestartsTheGame()
		{
			TestGame.Start();
			PanelManager.ShowError("Connection lost", "The server is away", "17");
			ConnectionErrorContent content = TestGame.Opened<ConnectionErrorDialog>().GetChilds<ConnectionErrorContent>(true).Single();
			Assert.Equal("The server is away", content.ErrorDescriptionText);
			Assert.Equal(string.Format(Language.Message.CodeOfError, "17"), content.ErrorCodeText);
			Assert.Equal(Language.Common.Restart, content.RestartCaption);
			content.RestartClick();
			Assert.False(CoreBase.Game.IsStarted);
			TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted && !Ngui.gui.LoadScreenPanel.Visible);
		}

		[Fact]
		public void Job61UpdateInMainJsonMayBePutOffAndMaintenanceStopsTheStart()
		{
			TestGame.Start();
			string shipped = File.ReadAllText(TestGame.MainJson);
			try
			{
				File.WriteAllText(TestGame.MainJson, shipped.Replace("\"enabled\": false,\n\t\t\"url\": \"\"", "\"enabled\": true,\n\t\t\"url\": \"market://update\""));
				CoreBase.Instance.BeginGame();
				UpdateContent content = TestGame.Opened<UpdateDialog>().GetChilds<UpdateContent>(true).Single();
				Assert.False(content.IsRequired);
				content.NoClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted && !Ngui.gui.LoadScreenPanel.Visible);

				File.WriteAllText(TestGame.MainJson, shipped.Replace("\"maintenance\": {\n\t\t\"enabled\": false", "\"maintenance\": {\n\t\t\"enabled\": true"));
				CoreBase.Instance.BeginGame();
				TestGame.Opened<MaintenanceDialog>();
				TestGame.RunFrames(20);
				Assert.False(CoreBase.Game.IsStarted);
				Assert.True(Ngui.gui.LoadScreenPanel.Visible);
			}
			finally
			{
				File.WriteAllText(TestGame.MainJson, shipped);
				TestGame.Start();
			}
		}

		[Fact]
		public void Job61TheServersRefusalsBanAndDropOpenTheirDialogs()
		{
			TestGame.Start();
			try
			{
				LogInTo("\"loginError\": 23");
				TestGame.Opened<ServerNotReadyDialog>();
				LogInTo("\"loginError\": 3");
				Assert.Equal("Server error 3", TestGame.Opened<ConnectionErrorDialog>().GetChilds<ConnectionErrorContent>(true).Single().ErrorDescriptionText);
				LogInTo("\"ban\": 1");
				TestGame.Opened<BannedAlertDialog>();
				LogInTo("\"dropAfter\": 1");
				TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted);
				Assert.Equal("Connection closed by the server", TestGame.Opened<ConnectionErrorDialog>().GetChilds<ConnectionErrorContent>(true).Single().ErrorDescriptionText);
				Assert.False(CoreBase.Game.IsStarted);
			}
			finally
			{
				TestGame.Start();
			}
		}

		/// <summary>Starts the game anew against a server stand-in whose state file has this value, as a new player.</summary>
		private static void LogInTo(string value)
		{
			string state = Path.Combine(Path.GetTempPath(), "state-" + Guid.NewGuid().ToString("N") + ".json");
			string key = value.Substring(0, value.IndexOf(':'));
			File.WriteAllText(state, Regex.Replace(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "state.json")), key + ": [a-z0-9]+", value));
			int port = TestGame.FreePort();
			new Thread(() => GameServer.Program.Main(new[] { port.ToString(), state })) { IsBackground = true }.Start();
			Thread.Sleep(200);
			TestGame.PointAt(port);
			CoreBase.Instance.BeginGame();
			TestGame.RunFramesUntil(() => CoreBase.Socket.IsConnected(CoreBase.Socket.BalancerSocket) && Ngui.gui.FirstGamePanel.Visible);
			Ngui.gui.FirstGamePanel.NewGameClick();
		}
	}
}
