/*
 * Drives the started game through its bank, VIP, promo code, rate-us, mail, chat, contacts,
 * player, news, ratings, notification, settings, help, tutorial and error screens. Tests call
 * panel and button handlers directly, feed server messages with TestGame.Receive, and step frames
 * with TestGame.RunFrames or RunFramesUntil until the expected state shows. Results are read from
 * panels' child controls through GetChilds, from CoreBase.Game's user data, and from the waiting
 * server command or the log text TestGame.Logged captures while an action runs. Tests that log in
 * anew, join or found a clan, move the city, change the language or rewrite the main JSON undo
 * that in a finally block, most of them by calling TestGame.Start again, so the next test in the
 * shared PlayerLoop collection starts from the same game.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Braredex.Vikings.Server.API;
using Data;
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
		public void Job47BankListsTheServersOffersRefreshesThemAndAnUnpaidPurchaseGrantsNothing()
		{
			TestGame.Start();
			// The money is read before the bank opens, so the last check can show that the
			// purchase without payment left it unchanged.
			long money = CoreBase.Game.User.Money;
			Ngui.gui.UpPanel.BankBtnClick();
			BankPanel panel = TestGame.Opened<BankPanel>();
			// The starting data lists proposals 1 and 2, in that order.
			Assert.Equal(new[] { 1, 2 }, panel.GetChilds<BankPanel.OfferItem>(true).Select(o => o.Proposal.ProposalId));

			// A refresh brings the offers and the store's products anew: the store prices them.
			InAppBilling billing = InAppBilling.instance;
			// With the list cleared, the count at the wait below can only reach 2 again through
			// the refresh's reply, not through the offers already loaded.
			CoreBase.Game.User.Proposals.Clear();
			panel.GetChilds<BankRefreshOffersControl>(true).Single().OnRefreshClicked();
			// The wait needs both conditions: the offers from the server and the prices from the
			// billing object. Reading an offer before PriceLoaded could show no store price.
			TestGame.RunFramesUntil(() => CoreBase.Game.User.Proposals.Count == 2 && billing.PriceLoaded);
			BankPanel.OfferItem offer = panel.GetChilds<BankPanel.OfferItem>(true).First();
			Assert.Equal("600", offer.Money);
			Assert.Equal("4.99", offer.Price);

			// The id is taken before BuyClick, so it can be told apart from the id that follows
			// the purchase and matched in the close report.
			string transaction = InAppBilling.TransactionId;
			offer.BuyClick();
			// IsProcessing is already true right after BuyClick, before any frame runs.
			Assert.True(billing.IsProcessing);
			TestGame.RunFramesUntil(() => !billing.IsProcessing);
			// The five extra frames after processing ends give a late grant time to reach the
			// user's money before the comparison.
			TestGame.RunFrames(5);
			Assert.Equal(money, CoreBase.Game.User.Money);
			// The next purchase is a transaction of its own, and the window's close reports the transaction of its opening.
			Assert.NotEqual(transaction, InAppBilling.TransactionId);
			PanelManager.Close(panel);
			// Closing the panel sends the "bit.dbw" command, and the wait lasts until it is the
			// plugin's waiting command.
			TestGame.RunFramesUntil(() => Server.BasePlugin.WaitingCommand == "bit.dbw");
			// The payload must carry the id captured before the purchase under "iti", not the
			// current one.
			Assert.Contains("\"iti\":\"" + transaction + "\"", Server.BasePlugin.WaitingCommandData);
		}

		[Fact]
		public void Job47BankWithoutRegularLeavesTheRegularOffersOut()
		{
			TestGame.Start();
			// Two offers: proposal 8 with "sr" 2 and no presents, and proposal 9 with "sr" 1 and
			// one present whose "aid" is 2.
			TestGame.Receive("{\"e\":\"bnk.upd\",\"bnk\":[{\"ppi\":8,\"pid\":\"gold1\",\"tid\":1,\"m\":\"500\",\"p\":\"4.99\",\"sr\":2},{\"ppi\":9,\"pid\":\"gold2\",\"tid\":3,\"m\":\"900\",\"p\":\"9.99\",\"sr\":1,\"prs\":[{\"pid\":15,\"aid\":2,\"cid\":5,\"v\":1}]}]}");
			// With true as its second argument, OpenBank shows only proposal 9. Proposal 8 is left
			// out.
			PanelManager.OpenBank(0, true);
			Assert.Equal(new[] { 9 }, TestGame.Opened<BankPanel>().GetChilds<BankPanel.OfferItem>(true).Select(o => o.Proposal.ProposalId));
			PanelManager.OpenBank();
			// Without arguments both offers show, and 9 comes before 8, the reverse of the order
			// in the message.
			Assert.Equal(new[] { 9, 8 }, TestGame.Opened<BankPanel>().GetChilds<BankPanel.OfferItem>(true).Select(o => o.Proposal.ProposalId));
			// The offer's armor present is named by its armor.
			TestGame.Opened<BankPanel>().GetChilds<BankPanel.OfferItem>(true).First().DetailsClick();
			// The first offer is proposal 9, so its detailed panel holds exactly one bonus item,
			// the single entry of its "prs" list.
			BankBonusItem armor = TestGame.Opened<BankPanelSwiped.BankDetailedOfferPanel>().GetChilds<BankBonusItem>(true).Single();
			// The armor name is taken from the language table at 2, the "aid" of that present, and
			// it is wrapped in a colour tag.
			Assert.StartsWith("[FFE49C]" + Language.Armors.Armors_Name[2].Value + "[-]", armor.ItemName);
		}

		[Fact]
		public void Job48VipPointsItemsListedInTheirPanelRaiseTheLevel()
		{
			TestGame.Start();
			Ngui.gui.UpPanel.OpenVipStatusPanel();
			// The points click of the levels block opens the VIP items panel. The test inventory
			// holds a single VIP item.
			TestGame.Opened<VipAccountPanel>().GetChilds<VipLevelsBlockScrollable>(true).Single().OnPointsClick();
			VipItemsPanel items = TestGame.Opened<VipItemsPanel>();
			VipItem item = items.GetChilds<VipItem>(true).Single();
			Assert.Equal(Braredex.Vikings.Server.API.Dictionary.ItemType.VipPoints, item.ItemType);
			// The points are read before Use, so the checks below depend only on the 100 the item
			// adds.
			int points = CoreBase.Game.User.VipPoints;
			item.Use();
			// 100 points more, shown against the next level's, reach the next of the dictionary's levels, as many as the points reach.
			VipPointsStatusContent status = items.GetChilds<VipPointsStatusContent>(true).Single();
			// The wait compares the text's prefix only, up to the slash. For example, 150 points
			// before Use means the text must start with "250/".
			TestGame.RunFramesUntil(() => status.PointsValueText.StartsWith((points + 100) + "/"));
			// The expected level flips at 200 points. 150 + 100 = 250 gives "2", while 0 + 100 =
			// 100 gives "1".
			Assert.Equal(points + 100 >= 200 ? "2" : "1", status.CurrentLevelText);
		}

		[Fact]
		public void Job49PromoCodeRewardListsItsGifts()
		{
			TestGame.Start();
			PanelManager.OpenPromocodePanel();
			PromocodePanel panel = TestGame.Opened<PromocodePanel>();
			// The code is typed with a space on each side, and the reward panel below must still
			// open from it.
			panel.Code = " VIKING ";
			panel.InsertClick();

			PromocodeRewardPanel reward = TestGame.Opened<PromocodeRewardPanel>();
			Assert.Equal(Language.PromoCode.YouGotGiftsCaption, reward.Caption);
			// The reward holds one present, and its count is shown with a plus sign.
			Assert.Equal("+300", reward.GetChilds<ReportPresentItem>(true).Single().Count);
		}

		[Fact]
		public void Job49RateUsWaitsForItsSettingAndAStar()
		{
			TestGame.Start();
			// With the setting off, the request opens nothing, even after three frames.
			CoreBase.Params.RateUsEnabled = false;
			PanelManager.ShowRateUsDialog(1);
			TestGame.RunFrames(3);
			// A panel count of zero shows that no dialog was opened at all, not merely that a
			// dialog is hidden.
			Assert.Equal(0, PanelManager.Instance.GetPanelsCount());
			CoreBase.Params.RateUsEnabled = true;
			// The server's request waits while the hero's new level shows.
			Ngui.gui.NewHeroLevel.Visible = true;
			// The server's request comes while the new-level display is visible.
			TestGame.Receive("{\"e\":\"usr.rtu\",\"t\":1}");
			TestGame.RunFrames(3);
			// After three frames, the request still has not opened a panel.
			Assert.Equal(0, PanelManager.Instance.GetPanelsCount());
			// Once the level display is hidden, the deferred dialog is expected to open, which the
			// next line relies on.
			Ngui.gui.NewHeroLevel.Visible = false;
			// Without a star it cannot be sent.
			Assert.False(TestGame.Opened<RateUsDialog>().SendEnabled);
		}

		[Fact]
		public void Job49NewPlayerAskedAtLoginRatesOverTheTermsAndGoesToTheStore()
		{
			TestGame.Start();
			try
			{
				// The server's request comes while the terms dialog opens, and waits for it.
				TestGame.LogInTo("\"rateUs\": 1");
				RateUsDialog rateUs = TestGame.Opened<RateUsDialog>();
				rateUs.Star5Click();
				// The stars and the server's reason go to the server, and five stars open the store's page.
				string log = TestGame.Logged(rateUs.SendClick, "> [{\"e\":\"act.rtu\"");
				// "r" carries the five stars of the click above, and "t" repeats the 1 of the
				// login's request.
				Assert.Contains("> [{\"e\":\"act.rtu\",\"r\":5,\"t\":1}]", log);
				Assert.Contains("Application.OpenURL: https://store.example/app", log);
				// The terms dialog is still open under the rating and must be accepted afterwards.
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
			}
			finally
			{
				// The fresh login replaced the usual started game, so Start brings it back for the
				// next tests.
				TestGame.Start();
			}
		}

		[Fact]
		public void Job50ALetterWrittenToAPlayerIsReadInHisMailTab()
		{
			TestGame.Start();
			PanelManager.OpenMails();
			// The default system mail with the welcome text shows that the mail list has loaded.
			TestGame.RunFramesUntil(() => TestGame.Opened<MailPanel>().GetChilds<SystemMailListItem>(true).Any(i => i.LastMessage == "Welcome to Midgard."));
			TestGame.CloseAll();

			Data.UserStatistic statistic = null;
			// The handler only stores the statistic, and it is removed right after the reply, so
			// later requests cannot overwrite the local.
			ParameterHandler<Data.UserStatistic> received = s => statistic = s;
			CoreBase.Game.EnemyManager.StatisticReceived += received;
			// The statistic of player 2 is what opens that player's panel below.
			CoreBase.Game.EnemyManager.RequestStatistic(2);
			TestGame.RunFramesUntil(() => statistic != null);
			CoreBase.Game.EnemyManager.StatisticReceived -= received;
			// The panel opens on its Mail tab directly, where the input field lives.
			PanelManager.ShowEnemyPlayerPanel(statistic, EnemyPlayerPanel.EnemyPlayerPanelTab.Mail);
			EnemyPlayerPanel panel = TestGame.Opened<EnemyPlayerPanel>();
			// The private conversation with this player starts empty.
			Assert.Empty(panel.GetChilds<PrivateMailMessageList>(true).Single().GetChilds<MessageBlock>(true));
			MailInputFieldControl input = panel.GetChilds<MailInputFieldControl>(true).Single();
			input.CurrentText = "Sail at dawn";
			input.SendClicked();
			// The sent text must come back as a message block in the same list, so the wait lasts
			// until the reply lands.
			TestGame.RunFramesUntil(() => panel.GetChilds<PrivateMailMessageList>(true).Single().GetChilds<MessageBlock>(true).Any(m => m.Text == "Sail at dawn"));
		}

		[Fact]
		public void Job50CheckedMailsGoWithTheListsDeleteAndRemovingAnOpenedOneShowsTheMailAboveIt()
		{
			TestGame.Start();
			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			// The wait lasts until the loaded list shows m0, before the new mails are added.
			TestGame.RunFramesUntil(() => panel.GetChilds<SystemMailListItem>(true).Any(i => i.Mail.Key == "m0"));
			// Five mails, n1 to n5, of the same kind, with "tm" rising by one each.
			TestGame.Receive("{\"e\":\"mal.add\",\"mal\":[{\"mkk\":\"n1\",\"gid\":3,\"tid\":1,\"sid\":1,\"tm\":1893456001,\"ms\":\"first\"},{\"mkk\":\"n2\",\"gid\":3,\"tid\":1,\"sid\":1,\"tm\":1893456002,\"ms\":\"second\"},{\"mkk\":\"n3\",\"gid\":3,\"tid\":1,\"sid\":1,\"tm\":1893456003,\"ms\":\"third\"},{\"mkk\":\"n4\",\"gid\":3,\"tid\":1,\"sid\":1,\"tm\":1893456004,\"ms\":\"fourth\"},{\"mkk\":\"n5\",\"gid\":3,\"tid\":1,\"sid\":1,\"tm\":1893456005,\"ms\":\"fifth\"}]}");
			// Letters checked in the list go with the list's Delete, and the all-checked box is clear after them.
			string[] checkedKeys = { "n1", "n2", "n3" };
			// Three of the five are checked. n4 and n5 stay unchecked for the second part.
			foreach (string key in checkedKeys)
				panel.GetChilds<SystemMailListItem>(true).Single(i => i.Mail.Key == key).CheckClick();
			// Several control blocks exist, and only the visible one belongs to the list shown.
			MailControlBlock bar = panel.GetChilds<MailControlBlock>(true).Single(c => c.Visible);
			bar.RemoveClick();
			Assert.DoesNotContain(panel.GetChilds<SystemMailListItem>(true), i => checkedKeys.Contains(i.Mail.Key));
			// After the delete the all-checked box must not stay set, although every checked
			// letter is gone.
			Assert.False(bar.IsAllChecked);
			// Opening n4 shows it with the navigation block used below.
			panel.GetChilds<SystemMailListItem>(true).Single(i => i.Mail.Key == "n4").Click();
			ReportMailNavigationBlock navigation = panel.GetChilds<ReportMailNavigationBlock>(true).Single();
			navigation.RemoveClick();
			// After n4 is removed, the panel's data holds n5, the mail with the larger "tm".
			Assert.Equal("n5", panel.Data.Get<Data.MailData>("mail").Key);
			Assert.DoesNotContain(panel.GetChilds<SystemMailListItem>(true), i => i.Mail.Key == "n4");
		}

		[Fact]
		public void Job50ALetterOpenedInTheLettersTabLoadsTheConversationWithItsPlayer()
		{
			TestGame.Start();
			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			// Index 2 selects the letters tab, whose rows are LetterMailListItem.
			panel.Tabs.SetSelectedIndex(2, false);
			// The default conversation is expected to arrive from the server after the tab is
			// selected.
			TestGame.RunFramesUntil(() => panel.GetChilds<LetterMailListItem>(true).Any(i => i.Nickname == "Ivar"));
			panel.GetChilds<LetterMailListItem>(true).First(i => i.Nickname == "Ivar").Click();
			// The wait lasts until the conversation's first message shows in its message list.
			TestGame.RunFramesUntil(() => panel.GetChilds<PrivateMailMessageList>(true).Any(l => l.GetChilds<MessageBlock>(true).Any(m => m.Text == "Join my raid on Paris.")));
			Assert.Equal("Ivar", panel.Caption);
			// Letters that come newest first, as a reopened conversation's do, stand oldest first.
			string ivar = "\"usr\":{\"uid\":3,\"fn\":\"Ivar\"}";
			// Two more letters from the same sender, sent newest first: n2 before n1.
			TestGame.Receive("{\"e\":\"mal.add\",\"mal\":[{\"mkk\":\"n2\",\"gid\":4,\"tid\":2,\"tm\":1893456002,\"ms\":\"Bring the axes\"," + ivar + "},{\"mkk\":\"n1\",\"gid\":4,\"tid\":2,\"tm\":1893456001,\"ms\":\"Sail at dawn\"," + ivar + "}]}");
			// The list must read in order of "tm": the earlier message, then n1, then n2.
			Assert.Equal(new[] { "Join my raid on Paris.", "Sail at dawn", "Bring the axes" }, panel.GetChilds<PrivateMailMessageList>(true).Single().GetChilds<MessageBlock>(true).Select(m => m.Text));
		}

		[Fact]
		public void Job50ABattleReportSharedWithTheClanShowsInItsChatsAndItsLinkOpensIt()
		{
			TestGame.Start();
			// The clan is joined only when the player has none, and the finally block leaves it
			// only in that case, so a clan that existed before is kept.
			bool joined = !CoreBase.Game.User.HasAlliance();
			if (joined)
			{
				// The request to clan 7 is expected to make the player a member. The wait below
				// lasts until HasAlliance reports it.
				CoreBase.Server.Alliance.SendRequestToAlliance(7, string.Empty);
				TestGame.RunFramesUntil(() => CoreBase.Game.User.HasAlliance());
			}
			try
			{
				// An attack on Ivar's city brings the battle report.
				CityData city = CoreBase.Game.User.CurrentCity;
				// The march count is read before sending, so the two waits below can see the march
				// appear and then end.
				int marches = city.March.Count;
				// An attack on the cell at 117, 75 in kingdom 1, with 5 units of type 1.
				CoreBase.Server.March.Send(city.Id, MarchType.Attack, new Point(117, 75, 1), new System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, long> { [(Braredex.Vikings.Server.API.Dictionary.UnitId)1] = 5 }, false);
				TestGame.RunFramesUntil(() => city.March.Count > marches);
				// The last key is taken as the new march, and Speedup ends it, which brings the
				// battle report.
				CoreBase.Server.March.Speedup(city.Id, city.March.Keys.Last(), 1, false);
				TestGame.RunFramesUntil(() => city.March.Count == marches);
				PanelManager.OpenMails();
				MailPanel panel = TestGame.Opened<MailPanel>();
				// Index 1 is the reports tab.
				panel.Tabs.SetSelectedIndex(1, false);
				TestGame.RunFramesUntil(() => panel.GetChilds<ReportMailListItem>(true).Any(i => i.ReportMail.Type == MailType.Battle));
				ReportMailListItem item = panel.GetChilds<ReportMailListItem>(true).First(i => i.ReportMail.Type == MailType.Battle);
				item.Click();
				TestGame.RunFramesUntil(() => panel.GetChilds<ReportMailDialog>(true).Any());
				// The share button is found by its caption.
				CommonButton share = panel.GetChilds<CommonButton>(true).Single(b => b.Text == Language.ReportsMoreDetailed_Dialogs.ShareReportCaption);
				// The button's object must be the one the shared Common reference points to.
				Assert.Same(share.Instance, Ngui.gui.Common.ShareReportButtonGameObject);
				// The question can be declined (no, or its close): nothing is sent and the report stays.
				share.Click();
				AlertDialog question = TestGame.Opened<AlertDialog>();
				// The question offers two ways to decline: its close button and a No button with
				// the common "No" text.
				Assert.True(question.CaptionControl.CloseButtonVisible);
				Assert.True(question.Content.NoButtonVisible);
				Assert.Equal(Language.Common.Noo, question.Content.NoText);
				question.Content.NoClick();
				// No command is waiting after No, so the decline sent nothing.
				Assert.False(Server.BasePlugin.IsWaitCommand);
				// The mail panel is still the one opened above, so the report was not closed.
				Assert.Same(panel, TestGame.Opened<MailPanel>());
				share.Click();
				// The second share click answers Yes, which sends the report to the clan.
				TestGame.Opened<AlertDialog>().GetChilds<AlertContentElements>(true).Single().YesClick();
				var miniChat = UnityEngine.GameObject.Find("ChatMiniPanel");
				// The mini chat's labels are searched for the success text of the attack, which
				// shows that the shared report arrived.
				TestGame.RunFramesUntil(() => miniChat.GetComponentsInChildren<UILabelEx>(true).Any(l => l.text != null && l.text.Contains(Language.Mail_Dialog.SuccessfulAttack)));
				TestGame.CloseAll();

				// The clan's tab shows it as a shared report, whose link loads it (act.msh) into the shared report's panel.
				miniChat.GetComponent<ChatMiniPanel>().OpenChatClicked();
				AllianceChatTab tab = TestGame.Opened<ChatPanel>().GetChilds<AllianceChatTab>(true).Single();
				// The last shared report row is the one just sent.
				SharedReportMessage row = tab.GetChilds<SharedReportMessage>(true).Last();
				// The sender's name is in its colour's tag, not after its code as text, as the typed show prints the row.
				Assert.Contains("[FF8543][url=usr]" + CoreBase.Game.User.Name + "[/url][-]", TestGame.Typed("show"));
				Assert.Contains("[url=rpt]", row.Message);
				// Clicking the row's "rpt" element loads the report and opens it in the shared
				// report's panel.
				row.ElementClick("rpt");
				TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel is MailSharedPanel);
				Assert.Equal("Ivar", TestGame.Opened<MailSharedPanel>().Caption);
				// The shared report's panel shows no CommonButton at all, so no share button
				// either.
				Assert.Empty(TestGame.Opened<MailSharedPanel>().GetChilds<CommonButton>(true));
			}
			finally
			{
				// The panels are closed before leaving, and the leave waits until no command is
				// pending.
				TestGame.CloseAll();
				if (joined)
				{
					CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
					TestGame.RunFramesUntil(() => !CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
				}
			}
		}

		[Fact]
		public void Job51AMarchThatEndsBringsItsReportWhichOpensFromTheReportsTab()
		{
			TestGame.Start();
			CityData city = CoreBase.Game.User.CurrentCity;
			int marches = city.March.Count;
			// A spy march to the cell at 118, 82, with 5 units of type 1.
			CoreBase.Server.March.Send(city.Id, Braredex.Vikings.Server.API.MarchType.Spy, new Point(118, 82, 1), new System.Collections.Generic.Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, long> { [(Braredex.Vikings.Server.API.Dictionary.UnitId)1] = 5 }, false);
			TestGame.RunFramesUntil(() => city.March.Count > marches);
			CoreBase.Server.March.Speedup(city.Id, city.March.Keys.Last(), 1, false);
			// When the count is back to its value before the send, the march has ended.
			TestGame.RunFramesUntil(() => city.March.Count == marches);

			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			panel.Tabs.SetSelectedIndex(1, false);
			TestGame.RunFramesUntil(() => panel.GetChilds<ReportMailListItem>(true).Any());
			ReportMailListItem item = panel.GetChilds<ReportMailListItem>(true).First();
			// A failed action is listed under the red "not completed" text instead of a player's
			// name.
			Assert.Equal("[ff1c04]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted + "[-]", item.Nickname);
			item.Click();
			TestGame.RunFramesUntil(() => panel.GetChilds<ReportMailDialog>(true).Any());
			MailDescriptionBlock block = panel.GetChilds<MailDescriptionBlock>(true).Single();
			// The reason is the espionage entry indexed by SpyFailReason.LocationWithoutUser.
			Assert.Equal((string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Espionage[(int)Braredex.Vikings.Server.API.SpyFailReason.LocationWithoutUser], block.Reason);
		}

		[Fact]
		public void Job51AMonsterReportIsListedAndCaptionedByItsMonster()
		{
			TestGame.Start();
			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			panel.Tabs.SetSelectedIndex(1, false);
			// A report of type 29 whose "mns" block names the monster "Troll" in English.
			TestGame.Receive("{\"e\":\"mal.add\",\"mal\":[{\"mkk\":\"t1\",\"gid\":6,\"u\":true,\"tm\":1893456003,\"tid\":29,\"usr\":{\"lcn\":{\"lid\":72,\"lx\":119,\"ly\":86,\"kid\":1,\"ll\":1,\"mid\":1,\"eid\":4301,\"h\":1000}},\"th\":1,\"ch\":0,\"d\":100,\"mh\":1000,\"p\":false,\"sp\":3,\"msp\":10,\"hsp\":2,\"prs\":[],\"mns\":{\"id\":1,\"knd\":1,\"l\":1,\"mh\":1000,\"nms\":{\"en\":\"Troll\"}},\"atc\":{\"usr\":{\"uid\":1,\"fn\":\"Viking\",\"lcn\":{\"lid\":3,\"lx\":120,\"ly\":80,\"kid\":1}},\"her\":{\"n\":\"Ragnar\",\"hid\":1,\"sid\":1,\"l\":1,\"skl\":[],\"arm\":[]}}}]}");
			ReportMailListItem item = panel.GetChilds<ReportMailListItem>(true).Single(i => i.Mail.Key == "t1");
			item.Click();
			TestGame.RunFramesUntil(() => panel.GetChilds<ReportMailDialog>(true).Any());
			// The open report's caption is the monster's English name.
			Assert.Equal("Troll", panel.Caption);
			// A location update that its monster's button did not ask for (the player's own cell) opens nothing over it.
			bool updated = false;
			// The handler only records that an update came, and it is removed as soon as one does.
			ParameterHandler<KingdomsLocationData> told = data => updated = true;
			CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent += told;
			// The update requested here is for the player's own city cell, not for the monster.
			CoreBase.Game.KingdomManager.GetLocationData(CoreBase.Game.User.CurrentCity.Point.X, CoreBase.Game.User.CurrentCity.Point.Y);
			TestGame.RunFramesUntil(() => updated);
			CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent -= told;
			// The report panel is still the active one, so the update opened nothing over it.
			Assert.Same(panel, PanelManager.Instance.ActivePanel);
		}

		[Fact]
		public void Job51ASpyReportShowsTheSpiedHerosSpellPowerRestoreTime()
		{
			TestGame.Start();
			PanelManager.OpenMails();
			MailPanel panel = TestGame.Opened<MailPanel>();
			panel.Tabs.SetSelectedIndex(1, false);
			// Ivar's hero has 250 xp and restores his spell power in an hour.
			TestGame.Receive("{\"e\":\"mal.add\",\"mal\":[{\"mkk\":\"t2\",\"gid\":6,\"u\":true,\"tm\":1893456003,\"tid\":3,\"bid\":15,\"rid\":1,\"usr\":{\"uid\":3,\"fn\":\"Ivar\",\"lcn\":{\"lid\":3,\"lx\":117,\"ly\":75,\"kid\":1}},\"atc\":{\"usr\":{\"uid\":1,\"fn\":\"Viking\",\"lcn\":{\"lid\":3,\"lx\":120,\"ly\":80,\"kid\":1}},\"unt\":[]},\"def\":{\"usr\":{\"uid\":3,\"fn\":\"Ivar\",\"lcn\":{\"lid\":3,\"lx\":117,\"ly\":75,\"kid\":1}},\"unt\":[],\"her\":{\"n\":\"Bjorn\",\"hid\":1,\"sid\":1,\"l\":3,\"x\":250,\"spt\":3600,\"skl\":[],\"arm\":[]}}}]}");
			panel.GetChilds<ReportMailListItem>(true).Single(i => i.Mail.Key == "t2").Click();
			TestGame.RunFramesUntil(() => panel.GetChilds<ReportMailUserHuman>(true).Any());
			// The helper is a private field declared on ReportMailBattlePartyBlock, read by
			// reflection from the first ReportMailUserHuman.
			var helper = (EZData.VariableContext<HumanReportHelper>)typeof(ReportMailBattlePartyBlock).GetField("HumanHelperEzVariableContext", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel.GetChilds<ReportMailUserHuman>(true).First());
			// The expected text comes from SecondsToString itself with the same separator, so the
			// check does not depend on the language's unit words.
			Assert.Equal(3600d.SecondsToString(" "), helper.Value.SpellPowerRestoreTime);
		}

		[Fact]
		public void Job52TheMiniChatOpensTheChatWhereASentMessageShows()
		{
			TestGame.Start();
			UnityEngine.GameObject.Find("ChatMiniPanel").GetComponent<ChatMiniPanel>().OpenChatClicked();
			CommonChatTab tab = TestGame.Opened<ChatPanel>().GetChilds<CommonChatTab>(true).Single();
			ChatInputFieldControl input = tab.GetChilds<ChatInputFieldControl>(true).Single();
			input.CurrentText = "Skal!";
			input.SendClick();
			// The message text starts with more before the typed text, so only its ending is
			// compared.
			TestGame.RunFramesUntil(() => tab.GetChilds<BaseMessage>(true).Any(m => m.Message.EndsWith(" Skal!")));
			// The newest row's name includes the player's name.
			Assert.Contains(CoreBase.Game.User.Name, tab.GetChilds<BaseMessage>(true).Last().Name);
		}

		[Fact]
		public void Job52AKingdomMessageShowsInTheMiniChatAndAnEmptyOneIsNotSent()
		{
			TestGame.Start();
			var miniChat = UnityEngine.GameObject.Find("ChatMiniPanel");
			miniChat.GetComponent<ChatMiniPanel>().OpenChatClicked();
			ChatInputFieldControl input = TestGame.Opened<ChatPanel>().GetChilds<ChatInputFieldControl>(true).First();
			// Sending with no text must leave no command waiting.
			input.SendClick();
			Assert.False(Server.BasePlugin.IsWaitCommand);
			input.CurrentText = "Ships at dawn";
			input.SendClick();
			// The kingdom message has to reach the mini chat's labels, not only the chat panel.
			TestGame.RunFramesUntil(() => miniChat.GetComponentsInChildren<UILabelEx>(true).Any(l => l.text != null && l.text.Contains("Ships at dawn")));
			// The city moved into the throne kingdom (its phantom at home): the throne tab's message shows in the mini chat's throne room.
			TestGame.CloseAll();
			CityData city = CoreBase.Game.User.CurrentCity;
			// The city's id, place and kingdom are kept as a JSON fragment before the move, so the
			// finally block can send the city home.
			string home = "\"cid\":" + city.Id + ",\"x\":" + city.Point.X + ",\"y\":" + city.Point.Y + ",\"kid\":" + city.KingdomId;
			// The city is moved to 258, 515 in kingdom -5, and its phantom in the next message
			// holds the home place.
			TestGame.Receive("{\"e\":\"cty.upd\",\"cid\":" + city.Id + ",\"x\":258,\"y\":515,\"kid\":-5}");
			TestGame.Receive("{\"e\":\"phn.upd\",\"phn\":{" + home + "}}");
			try
			{
				miniChat.GetComponent<ChatMiniPanel>().OpenChatClicked();
				ChatPanel chat = TestGame.Opened<ChatPanel>();
				// Index 1 is the throne tab.
				chat.GetChilds<TabButton>(true)[1].Click();
				input = chat.GetChilds<ThroneBattleKingdomChatTab>(true).Single().GetChilds<ChatInputFieldControl>(true).Single();
				input.CurrentText = "Hold the throne";
				input.SendClick();
				TestGame.RunFramesUntil(() => miniChat.GetComponentsInChildren<UILabelEx>(true).Any(l => l.text != null && l.text.Contains("Hold the throne")));
				// Going back to the first tab before closing leaves the chat's saved room on it
				// for later tests.
				chat.GetChilds<TabButton>(true)[0].Click();
			}
			finally
			{
				TestGame.CloseAll();
				// The phantom is deleted before the city returns to the kept place and kingdom.
				TestGame.Receive("{\"e\":\"phn.del\"}");
				TestGame.Receive("{\"e\":\"cty.upd\"," + home + "}");
			}
		}

		[Fact]
		public void Job52TheChiefsTabIsTheMiniChatsChiefsRoom()
		{
			TestGame.Start();
			// A clan is founded only when the player has none, and the finally block leaves it
			// only in that case.
			bool founded = !CoreBase.Game.User.HasAlliance();
			if (founded)
			{
				CoreBase.Server.Alliance.CreateAlliance("Rus", "RUS", string.Empty, string.Empty, "en");
				// The wait lasts until the player leads the clan and no command is pending.
				TestGame.RunFramesUntil(() => CoreBase.Game.User.AllianceRole == AllianceMemberRoleType.Leader && !Server.BasePlugin.IsWaitCommand);
				// Its tag changed with the rename item, the rows carry the new one.
				CoreBase.Server.Alliance.ChangeNameAndTag("Rus", "RUX", false);
				// The wait lasts until the tag reads RUX and no command is pending, so the rows
				// below carry the new tag.
				TestGame.RunFramesUntil(() => CoreBase.Game.User.Alliance.Tag == "RUX" && !Server.BasePlugin.IsWaitCommand);
			}
			var miniChat = UnityEngine.GameObject.Find("ChatMiniPanel");
			miniChat.GetComponent<ChatMiniPanel>().OpenChatClicked();
			ChatPanel chat = TestGame.Opened<ChatPanel>();
			try
			{
				// The kingdoms battle's clan leader has the chiefs' tab, whose room it selects.
				chat.GetChilds<TabButton>(true).Last().Click();
				Assert.Equal(ChatRoomType.CompetitionAlliance, CoreBase.Game.ChatManager.SelectedChat);
				ChatInputFieldControl input = chat.GetChilds<CompetitionChatTab>(true).Single().GetChilds<ChatInputFieldControl>(true).Single();
				input.CurrentText = "Hold the bridge";
				input.SendClick();
				TestGame.RunFramesUntil(() => miniChat.GetComponentsInChildren<UILabelEx>(true).Any(l => l.text != null && l.text.Contains("Hold the bridge")));
				// Its row carries the sender's clan tag.
				Assert.Equal("[FFFFFF][" + CoreBase.Game.User.Alliance.Tag + "][-] " + CoreBase.Game.User.Name + ": ", chat.GetChilds<CompetitionChatTab>(true).Single().GetChilds<BaseMessage>(true).Last().Name);
				// Reopened, the chat opens on the saved room's tab; the mini chat's chiefs' item (after kingdom and clan) is that room.
				TestGame.CloseAll();
				miniChat.GetComponent<ChatMiniPanel>().OpenChatClicked();
				chat = TestGame.Opened<ChatPanel>();
				// A reopened chat must land on the chiefs' tab without a click.
				Assert.True(chat.GetChilds<TabButton>(true).Last().Selected);
				// The first tab is chosen here, so the mini chat's selection below is what brings
				// the chiefs' room back.
				chat.GetChilds<TabButton>(true)[0].Click();
				// Item 2 of the mini chat's list box is the chiefs' room.
				UnityEngine.GameObject.Find("ChatMiniPanel/ListBox").GetComponent<MiniChatListBox>().SelectItem(2);
				Assert.Equal(ChatRoomType.CompetitionAlliance, CoreBase.Game.ChatManager.SelectedChat);
				// The room is saved as the chat's, which reopens on the chiefs' tab.
				TestGame.CloseAll();
				miniChat.GetComponent<ChatMiniPanel>().OpenChatClicked();
				Assert.True((chat = TestGame.Opened<ChatPanel>()).GetChilds<TabButton>(true).Last().Selected);
			}
			finally
			{
				// Ending on the first tab leaves the saved room there for the tests after this
				// one.
				chat.GetChilds<TabButton>(true)[0].Click();
				TestGame.CloseAll();
				if (founded)
				{
					CoreBase.Game.AllianceManager.LeaveAllianceWithoutDialog();
					TestGame.RunFramesUntil(() => !CoreBase.Game.User.HasAlliance() && !Server.BasePlugin.IsWaitCommand);
				}
			}
		}

		[Fact]
		public void Job53AContactIsAddedCommentedAndRemovedAndAPlayerBlockedAndUnblocked()
		{
			TestGame.Start();
			PanelManager.OpenBlackList();
			BlackListPanel panel = TestGame.Opened<BlackListPanel>();
			// The first search control adds contacts and the second adds players to the blacklist.
			// The bottom controls below follow the same order.
			SearchContactControl[] searches = panel.GetChilds<SearchContactControl>(true).ToArray();
			// The search is by the player's id, 2.
			searches[0].SearchText = "2";
			searches[0].SearchClick();
			AddContactUserCommentControl add = TestGame.Opened<AddContactDialog>().GetChilds<AddContactUserCommentControl>(true).Single();
			add.CommentText = "shieldmaiden";
			add.SaveClick();
			// The new contact must show with the comment typed in the add dialog.
			TestGame.RunFramesUntil(() => panel.GetChilds<ContactsItem>(true).Any(i => i.UserName == "Lagertha" && i.Description == "shieldmaiden"));

			ContactsItem contact = panel.GetChilds<ContactsItem>(true).Single();
			contact.MoreBtnClick();
			// The details button opens the user info dialog, whose comment control edits the
			// contact's description.
			BlacklistUserCommentControl comment = TestGame.Opened<UserInfoDialog>().GetChilds<BlacklistUserCommentControl>(true).Single();
			comment.CommentText = "jarl's daughter";
			comment.SaveClick();
			TestGame.RunFramesUntil(() => panel.GetChilds<ContactsItem>(true).Single().Description == "jarl's daughter");

			BlackListBottomControl[] bottoms = panel.GetChilds<BlackListBottomControl>(true).ToArray();
			// The contacts action stays disabled until a row is checked.
			Assert.False(bottoms[0].ActionEnabled);
			panel.GetChilds<ContactsItem>(true).Single().CheckClick();
			Assert.True(bottoms[0].ActionEnabled);
			bottoms[0].ActionClick();
			// The wait lasts until the list holds no contact rows.
			TestGame.RunFramesUntil(() => !panel.GetChilds<ContactsItem>(true).Any());

			searches[1].SearchText = "2";
			searches[1].SearchClick();
			AddContactUserCommentControl block = TestGame.Opened<AddBlacklistUserDialog>().GetChilds<AddContactUserCommentControl>(true).Single();
			// The blacklist dialog's comment control is the blacklist subtype of the contact one.
			Assert.IsType<AddBlacklistUserCommentControl>(block);
			block.SaveClick();
			TestGame.RunFramesUntil(() => panel.GetChilds<BlackListItemControl>(true).Any(i => i.UserName == "Lagertha"));
			panel.GetChilds<BlackListItemControl>(true).Single().CheckClick();
			// The second bottom control's action removes the checked player from the blacklist.
			bottoms[1].ActionClick();
			TestGame.RunFramesUntil(() => !panel.GetChilds<BlackListItemControl>(true).Any());
		}

		[Fact]
		public void Job53ASearchAfterAnUnknownIdFindsThePlayer()
		{
			TestGame.Start();
			PanelManager.OpenBlackList();
			SearchContactControl search = TestGame.Opened<BlackListPanel>().GetChilds<SearchContactControl>(true).First();
			// A search for id 99 is expected to find no player, and the wait lasts until its
			// command is answered.
			search.SearchText = "99";
			search.SearchClick();
			TestGame.RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
			search.SearchText = "2";
			search.SearchClick();
			// The next search for id 2 must still open the add dialog, so the failed search left
			// nothing in the way.
			TestGame.Opened<AddContactDialog>();
		}

		[Fact]
		public void Job54LagerthasPanelShowsHerCounselor()
		{
			TestGame.Start();
			Data.UserStatistic statistic = null;
			ParameterHandler<Data.UserStatistic> received = s => statistic = s;
			CoreBase.Game.EnemyManager.StatisticReceived += received;
			// Player 2's statistic feeds the panel, as in the mail test.
			CoreBase.Game.EnemyManager.RequestStatistic(2);
			TestGame.RunFramesUntil(() => statistic != null);
			CoreBase.Game.EnemyManager.StatisticReceived -= received;
			PanelManager.ShowEnemyPlayerPanel(statistic);
			EnemyPlayerPanel panel = TestGame.Opened<EnemyPlayerPanel>();
			// The counselor tab shows level 2.
			Assert.Equal(2, panel.GetChilds<EnemyPlayerCounselorTabContent>(true).Single().Level);
		}

		[Fact]
		public void Job54AnotherPlayersStatisticsOpenHisPanel()
		{
			TestGame.Start();
			try
			{
				// A tap on Ivar's city on the map, then the details of its owner, which the server sends.
				WorldJobsTests.TapOnTheMap("Location117_75").GetChilds<WorldUserInfoBlock>(true)[0].DetailBtnClick();
				EnemyPlayerPanel panel = TestGame.Opened<EnemyPlayerPanel>();
				Assert.Equal("Ivar", panel.Caption);
				// Exactly one hero tab shows for the other player.
				Assert.Single(panel.GetChilds<EnemyHeroTabControl>(true));
			}
			finally
			{
				WorldJobsTests.BackToTheCity();
			}
		}

		[Fact]
		public void Job54TheDetailsOfACityOnTheMapAreItsOwnersWhileAnothersAreOnTheirWay()
		{
			TestGame.Start();
			try
			{
				// Lagertha's statistics, asked for just before, come before Ivar's: his city's owner details show him, and so do
				// the details of his peace treaty.
				WorldLocationDialog dialog = WorldJobsTests.TapOnTheMap("Location117_75");
				// A request for player 2 goes out just before the details click, and its reply
				// must not replace the tapped city's owner in the panel.
				CoreBase.Game.EnemyManager.RequestStatistic(2);
				dialog.GetChilds<WorldUserInfoBlock>(true)[0].DetailBtnClick();
				Assert.Equal("Ivar", TestGame.Opened<EnemyPlayerPanel>().Caption);
				TestGame.CloseAll();
				dialog = WorldJobsTests.TapOnTheMap("Location117_75");
				CoreBase.Game.EnemyManager.RequestStatistic(2);
				// The same holds when the details come from the defence block instead of the user
				// block.
				dialog.GetChilds<WorldDefenceInfoBlock>(true)[0].DetailBtnClick();
				Assert.Equal("Ivar", TestGame.Opened<EnemyPlayerPanel>().Caption);
			}
			finally
			{
				WorldJobsTests.BackToTheCity();
			}
		}

		[Fact]
		public void Job55NewsShowTheServersNewsOrSayThereAreNoneAndUrgentNewsShowItsText()
		{
			TestGame.Start();
			PanelManager.OpenNews();
			NewsPanel news = TestGame.Opened<NewsPanel>();
			// The default news row holds the caption and its descriptions, one per line.
			Assert.Equal("The longships sail\nRaids open in spring.\nRaids open in spring. Ready your crews.", news.GetChilds<MessageBlock>(true).Single().Text);
			TestGame.CloseAll();
			// An empty news list from the server makes the panel show the language's "no news"
			// text.
			TestGame.Receive("{\"e\":\"usr.nws\",\"cnt\":0,\"nop\":0,\"nws\":[]}");
			PanelManager.OpenNews();
			Assert.Equal(Language.News.NoNews, TestGame.Opened<NewsPanel>().GetChilds<MessageBlock>(true).Single().Text);

			// The urgent news is built straight from parsed JSON with an English caption and
			// description.
			PanelManager.OpenUrgentNews(new NewsData(SimpleJson.JSON.Parse("{\"nid\":3,\"cap\":[{\"l\":\"en\",\"t\":\"Storm\"}],\"des\":[{\"l\":\"en\",\"t\":\"Ships stay in port.\"}]}")));
			UrgentNewsDialog urgent = TestGame.Opened<UrgentNewsDialog>();
			urgent.OkClick();
			// OK must close the dialog, and the wait lasts until it is no longer the active panel.
			TestGame.RunFramesUntil(() => !(PanelManager.Instance.ActivePanel is UrgentNewsDialog));
		}

		[Fact]
		public void Job55NewsReadAreToldToTheServerAndTheUnreadCountDrops()
		{
			TestGame.Start();
			// Two items: nid 1 unread with the earlier "d", and nid 2 already read with the later
			// "d".
			TestGame.Receive("{\"e\":\"usr.nws\",\"cnt\":2,\"nop\":1,\"nws\":[{\"nid\":1,\"d\":1767225600,\"r\":false,\"cap\":[{\"l\":\"en\",\"t\":\"The longships sail\"}],\"sds\":[],\"des\":[]},{\"nid\":2,\"d\":1767312000,\"r\":true,\"cap\":[{\"l\":\"en\",\"t\":\"The longships return\"}],\"sds\":[],\"des\":[]}]}");
			PanelManager.OpenNews();
			// Opening the panel marks the news read, and the wait lasts until the unread count
			// reaches zero.
			TestGame.RunFramesUntil(() => CoreBase.Game.NewsStatusData.NotReadedCount == 0);
			// The newest first.
			Assert.StartsWith("The longships return\n", TestGame.Opened<NewsPanel>().GetChilds<MessageBlock>(true)[0].Text);
		}

		[Fact]
		public void Job56BothRatingTabsFollowThePeriodAndThePlayersTypesAreThePlayersOnly()
		{
			TestGame.Start();
			PanelManager.ShowRatings(0);
			RatingsPanel panel = TestGame.Opened<RatingsPanel>();
			panel.TypeClick();
			// The type dialog opened from the players' tab must not list the clans' power type.
			Assert.DoesNotContain(LanguageHelper.GetRatingType(Braredex.Vikings.Server.API.RatingType.PowerAlliance), TestGame.Opened<Gui.Ratings.RatingTypeDialog>().GetChilds<Gui.Ratings.RatingSelectDialog<Braredex.Vikings.Server.API.RatingType>.Item>(true).Select(i => i.Text));
			// Back closes the type dialog before the period dialog opens.
			PanelManager.Back();
			panel.PeriodClick();
			TestGame.Opened<Gui.Ratings.RatingPeriodDialog>().Select(Braredex.Vikings.Server.API.RatingPeriodType.Previous);
			// The previous period's power, the clans by their members' (the player's as the upgrades of other tests raised it).
			TestGame.RunFramesUntil(() => panel.GetChilds<MessageBlock>(true).Select(m => m.Text).SequenceEqual(new[] { "1. Ivar 800", "2. Lagertha 700", "3. Viking " + CoreBase.Game.User.Power, "1. Varangians 800", "2. Jomsvikings 700" }));
			// The period caption is the language table's row for the previous period.
			Assert.Equal(Language.Ranking_Dialog.Periods[(int)RatingPeriodType.Previous].Value, panel.PeriodText);
		}

		[Fact]
		public void Job56RatingsListThePlayersOfTheTypeChosenInTheirDialog()
		{
			TestGame.Start();
			// The rows of each rating type as the server sent them.
			var sent = new System.Collections.Generic.Dictionary<RatingType, SimpleJson.JSONArray>();
			var sentClans = new System.Collections.Generic.Dictionary<RatingType, SimpleJson.JSONArray>();
			// Each listener stores the server's rows by the message's "rid", so a later reply of
			// the same type replaces the earlier one.
			Server.ServerController.ServerEventHandler listener = data => sent[(RatingType)data.Data["rid"].AsInt] = data.Data["rtn"].AsArray;
			Server.ServerController.ServerEventHandler clansListener = data => sentClans[(RatingType)data.Data["rid"].AsInt] = data.Data["rtn"].AsArray;
			CoreBase.Server.AddServerEventListener(Server.GamePlugin.RATING_LIST_TOTAL, listener);
			CoreBase.Server.AddServerEventListener(Server.GamePlugin.RATING_LIST_ALLIANCE, clansListener);
			// The listeners are removed in the finally block, even when an assertion fails.
			try
			{
				PanelManager.ShowRatings(0);
				RatingsPanel panel = TestGame.Opened<RatingsPanel>();
				// The caption is the language table's row of the type.
				Assert.Equal(Language.Ranking_Dialog.RatingType[1].Value, panel.TypeText);
				// The players' tab shows a row a player, the clans' tab a row a clan, in the server's order with their place and rating.
				TestGame.RunFramesUntil(() => sent.ContainsKey(RatingType.PowerUser) && sentClans.ContainsKey(RatingType.PowerAlliance));
				// A non-empty list keeps the equality below from passing on two empty lists.
				Assert.NotEmpty(Shown(panel, 0));
				Assert.Equal(Rows(sent[RatingType.PowerUser], false), Shown(panel, 0));
				Assert.Equal(Rows(sentClans[RatingType.PowerAlliance], true), Shown(panel, 1));
				panel.TypeClick();
				TestGame.Opened<Gui.Ratings.RatingTypeDialog>().Select(RatingType.Attack);
				Assert.Same(panel, TestGame.Opened<RatingsPanel>());
				Assert.Equal(Language.Ranking_Dialog.RatingType[3].Value, panel.TypeText);
				// The wait lasts until the attack reply has come and the players' tab matches it.
				TestGame.RunFramesUntil(() => sent.ContainsKey(RatingType.Attack) && Shown(panel, 0).SequenceEqual(Rows(sent[RatingType.Attack], false)));
				// Changing the players' type must leave the clans' tab on power.
				Assert.Equal(Rows(sentClans[RatingType.PowerAlliance], true), Shown(panel, 1));
				// The clans' tab has a type of its own: its dialog changes the clans' rating and the caption, not the players'.
				panel.GetChilds<TabButton>(true)[1].Click();
				// On the clans' tab the caption shows that tab's own type, row 2 of the table.
				Assert.Equal(Language.Ranking_Dialog.RatingType[2].Value, panel.TypeText);
				panel.TypeClick();
				// The item selected in the dialog has the same text as the caption.
				Assert.Equal(panel.TypeText, TestGame.Opened<Gui.Ratings.RatingTypeDialog>().GetChilds<Gui.Ratings.RatingSelectDialog<RatingType>.Item>(true).Single(i => i.Selected).Text);
				TestGame.Opened<Gui.Ratings.RatingTypeDialog>().Select(RatingType.Attack);
				Assert.Equal(Language.Ranking_Dialog.RatingType[3].Value, panel.TypeText);
				TestGame.RunFramesUntil(() => sentClans.ContainsKey(RatingType.Attack) && Shown(panel, 1).SequenceEqual(Rows(sentClans[RatingType.Attack], true)));
				// The clans' rows changed from their power rows.
				Assert.NotEqual(Rows(sentClans[RatingType.PowerAlliance], true), Shown(panel, 1));
				// The players' tab still shows the attack rows chosen for it.
				Assert.Equal(Rows(sent[RatingType.Attack], false), Shown(panel, 0));
			}
			finally
			{
				CoreBase.Server.RemoveServerEventListener(Server.GamePlugin.RATING_LIST_TOTAL, listener);
				CoreBase.Server.RemoveServerEventListener(Server.GamePlugin.RATING_LIST_ALLIANCE, clansListener);
			}

			// Builds the row texts the panel should show, as place, dot, name and rating. Clans
			// use the name under "aln". For example, "pl" 1, name Ivar and "r" 800 give "1. Ivar
			// 800".
			string[] Rows(SimpleJson.JSONArray rows, bool clans)
			{
				return rows.Cast<SimpleJson.JSONNode>().Select(row => row["pl"].Value + ". " + (clans ? row["usr"]["aln"]["n"] : row["usr"]["fn"]).Value + " " + row["r"].Value).ToArray();
			}

			string[] Shown(RatingsPanel panel, int tab)
			{
				// Reads the message texts of the tab-th Scroll in the panel, in their order on
				// screen.
				return panel.GetChilds<Scroll>(true)[tab].GetChilds<MessageBlock>(true).Select(m => m.Text).ToArray();
			}
		}

		[Fact]
		public void Job57ServerPopupBecomesANotificationWithItsPresents()
		{
			TestGame.Start();
			// Two popups of type 9: the first with one present, the second with none.
			TestGame.Receive("{\"e\":\"pop.add\",\"t\":9,\"prs\":[{\"pid\":3,\"iid\":2,\"v\":\"4\"}]}");
			TestGame.Receive("{\"e\":\"pop.add\",\"t\":9,\"prs\":[]}");
			// The HUD's notifications widget shows one of them at a time: the first, its type's text with its present.
			TestGame.RunFramesUntil(() => Ngui.gui.NotificationsWidget.Items.Count == 1);
			NotificatonItem shown = Ngui.gui.NotificationsWidget.Items.GetItem(0);
			Assert.Contains(Language.Message.Notifications[9].Value, shown.Text);
			// The shown item is the first popup, the one with the present.
			Assert.True(shown.IsPresent);
			// A popup of another type, then one more of the shown one's: as the shown one expires, that one shows.
			TestGame.Receive("{\"e\":\"pop.add\",\"t\":6}");
			TestGame.Receive("{\"e\":\"pop.add\",\"t\":9,\"prs\":[]}");
			// DoExpired ends the shown item without waiting for its time.
			shown.DoExpired();
			// The wait lasts until a single item is shown again and it has no present.
			TestGame.RunFramesUntil(() => Ngui.gui.NotificationsWidget.Items.Count == 1 && !Ngui.gui.NotificationsWidget.Items.GetItem(0).IsPresent);
		}

		[Fact]
		public void Job58SettingsSwitchTheMusicAndOpenTheLanguages()
		{
			TestGame.Start();
			PanelManager.ShowSettings();
			SettingsControl settings = TestGame.Opened<SettingsPanel>().GetChilds<SettingsControl>(true).Single();
			// The control starts on the sound manager's music state.
			Assert.Equal(SoundManager.IsMusicOn, settings.IsMusicOn);
			bool music = SoundManager.IsMusicOn;
			settings.ClickMusic(!music);
			Assert.Equal(!music, SoundManager.IsMusicOn);
			// The music state is restored at once, so later tests keep the state they started
			// with.
			SoundManager.IsMusicOn = music;

			settings.ChangeLanguageClick();
			var list = TestGame.Opened<LanguageListDialog>();
			// The opened list is the Veltelix kind of language dialog.
			Assert.IsType<Veltelix.LanguageListDialog>(list);
			// The German tile is picked, and the apply dialog confirms it.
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
				// The default language is restored even when a check fails.
				LanguageInitializer.ChangeLanguage(LanguageInitializer.DefaultLanguage);
			}
		}

		[Fact]
		public void Job59HelpAboutAndHowToPlayOpen()
		{
			TestGame.Start();
			PanelManager.OpenHelpDialog();
			// The help text is the menu's help entry from the language table.
			Assert.Equal(Language.Menu_Dialog.Help, TestGame.Opened<HelpPanel>().Block.HelpText);
			PanelManager.OpenAboutGame();
			// The version text is "Version: " followed by the application's version.
			Assert.Equal("Version: " + UnityEngine.Application.version, TestGame.Opened<AboutGamePanel>().GetChilds<AboutGameBlock>(true).Single().VersionValue);
		}

		[Fact]
		public void Job60TutorialLeadsANewPlayerThroughTheQuarrysConstructionToItsReward()
		{
			TestGame.Start();
			try
			{
				// LogInTo with no argument logs in as a fresh player, whose terms must be accepted
				// before the tutorial runs.
				TestGame.LogInTo();
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				InputBlockerPanel blocker = Ngui.gui.InputBlockerPanel;
				Assert.True(TutorialManager.Instance.IsTutorialActive);
				// True takes the quarry's quest up instead of taking its reward.
				TakeRewardOfTheQuarry(blocker, true);

				// After the quest is taken up, the blocker points at a city cell.
				TestGame.RunFramesUntil(() => blocker.TargetObject != null && blocker.TargetObject.GetComponent<CellView>() != null);
				Touch(blocker, blocker.TargetObject, blocker.TargetObject.GetComponent<CellView>().OnClick);
				BuildingsStoreItem quarry = TestGame.Opened<BuildingsStorePanel>().GetChilds<BuildingsStoreItem>(true)
					.Single(item => item.Building.Type == DictionaryInfo.BuildingType.Stone);
				// The three frames let the store settle before the blocker's target is checked.
				TestGame.RunFrames(3);
				Touch(blocker, quarry.Instance, quarry.Click);
				BuildingImproveBlock build = TestGame.Opened<BuildingPanel>().GetChilds<BuildingImproveBlock>(true).Single();
				// The quarry is built for resources.
				Assert.Contains(",\"l\":1,\"oid\":" + (int)Braredex.Vikings.Server.API.Dictionary.ObtainType.Resources + "}]", TestGame.Logged(() => Touch(blocker, build.Instance, build.ImproveClick), "> [{\"e\":\"act.bda\""));
				TestGame.RunFramesUntil(() => PanelManager.Instance.ActivePanel is BuildingPanel panel
					&& panel.GetChilds<BuildingProgressBlock>(true).Any(block => block.Visible && blocker.TargetObject != null && blocker.TargetObject.transform.IsChildOf(block.Instance.transform)));
				BuildingProgressBlock progress = ((BuildingPanel)PanelManager.Instance.ActivePanel).GetChilds<BuildingProgressBlock>(true).Single(block => block.Visible);
				// The free boost ends the construction.
				Touch(blocker, progress.Instance, progress.FreeBoostClick);

				// False takes the reward once quest 3 is completed.
				TakeRewardOfTheQuarry(blocker, false);
				// The reward taken, quest 3 must reach the closed status.
				TestGame.RunFramesUntil(() => CoreBase.Game.User.Quests.GetQuestStatus(3) == Braredex.Vikings.Server.API.Dictionary.QuestStatus.Closed);
				// The mine's stage follows, from the quest button again.
				TestGame.RunFramesUntil(() => blocker.TargetObject == Ngui.gui.LeftPanel.QuestButtonGameObject);
				Assert.True(TutorialManager.Instance.IsTutorialActive);
			}
			finally
			{
				// Start replaces the fresh tutorial login with the usual game.
				TestGame.Start();
			}
		}

		[Fact]
		public void Job60TutorialsMarchGoesToTheStudyCellAsAnAttack()
		{
			TestGame.Start();
			try
			{
				// A new player past the building and research stages: the march's stage, as the host's lines play it.
				TestGame.LogInTo(state => state.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 } ]"));
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
				InputBlockerPanel blocker = Ngui.gui.InputBlockerPanel;
				TestGame.RunFramesUntil(() => blocker.TargetObject == Ngui.gui.LeftPanel.QuestButtonGameObject);
				// Each "wait N" line runs N frames, and every other line is typed as a command
				// whose output must not contain "host:".
				foreach (string line in new[] { "tap LeftPanel.OpenQuestList", "wait 20", "tap InputBlockerPanel.DialogContinueClick", "wait 20", "tap QuestListItem#5.Click", "wait 20",
					"tap PanelCaptionControl#1.CloseClick", "wait 60", "tap BottomPanel.CityWorldClick", "wait 150", "tap InputBlockerPanel.DialogContinueClick", "wait 30",
					"tap Location121_83", "wait 60", "tap WorldGrabButtonBlock#0.OnClick", "wait 60", "tap InputBlockerPanel.DialogContinueClick", "wait 20" })
				{
					if (line.StartsWith("wait "))
						TestGame.RunFrames(int.Parse(line.Substring(5)));
					else
						Assert.DoesNotContain("host:", TestGame.Typed(line));
				}
				// The send button's spot sends the quest's march, an attack.
				Assert.Contains("\"e\":\"act.mra\",\"cid\":1,\"mid\":" + (int)MarchType.Attack + ",", TestGame.Logged(() => blocker.FakeAction(), "> [{\"e\":\"act.mra\""));
				// The wait lasts until the march exists and no command is pending.
				TestGame.RunFramesUntil(() => CoreBase.Game.User.CurrentCity.March.Count > 0 && !Server.BasePlugin.IsWaitCommand);
			}
			finally
			{
				// The test ends on the world map, so the city view comes back before Start.
				WorldJobsTests.BackToTheCity();
				TestGame.Start();
			}
		}

		/// <summary>
		/// From the quest button the tutorial points at, the quarry's quest in the list and its panel: taken up (the
		/// panel's tap leaves the panels for the task) or, done, its reward taken.
		/// </summary>
		private static void TakeRewardOfTheQuarry(InputBlockerPanel blocker, bool takeUp)
		{
			// When the reward is to be taken, the wait also lasts until quest 3 is completed, not
			// only until the blocker points at the quest button.
			TestGame.RunFramesUntil(() => blocker.TargetObject == Ngui.gui.LeftPanel.QuestButtonGameObject
				&& (takeUp || CoreBase.Game.User.Quests.GetQuestStatus(3) == Braredex.Vikings.Server.API.Dictionary.QuestStatus.Completed));
			Touch(blocker, blocker.TargetObject, Ngui.gui.LeftPanel.OpenQuestList);
			QuestListItem quest = TestGame.Opened<QuestListPanel>().GetChilds<QuestListItem>(true).Single(item => item.Quest.Id == 3);
			// The three frames let the list settle before its item is touched.
			TestGame.RunFrames(3);
			Touch(blocker, quest.Instance, quest.Click);
			QuestPanel panel = TestGame.Opened<QuestPanel>();
			TestGame.RunFrames(3);
			// When taking the quest up, the panel is closed. Otherwise its reward is taken.
			Touch(blocker, panel.Instance, takeUp ? (Action)panel.CaptionControl.CloseClick : panel.TakeAwardClick);
		}

		/// <summary>
		/// A touch on the object, as the tutorial's blocker lets it through: only on what it points at, where its fake
		/// action takes the tap's place and its additional action follows the tap.
		/// </summary>
		private static void Touch(InputBlockerPanel blocker, UnityEngine.GameObject touched, Action tap)
		{
			// The touched object must be the blocker's target or contain it, so only what the
			// tutorial points at can be tapped.
			Assert.True(blocker.TargetObject.transform.IsChildOf(touched.transform));
			// When the blocker has a fake action, it runs in place of the tap. Otherwise the tap
			// runs, then any additional action.
			if (blocker.FakeAction != null)
				blocker.FakeAction();
			else
			{
				tap();
				blocker.AdditionalAction?.Invoke();
			}
			// The three frames let the tutorial move to its next target.
			TestGame.RunFrames(3);
		}

		[Fact]
		public void Job61RequiredUpdateCannotBePutOffAnotherCanAndMaintenanceStopsTheStartUntilItsRestart()
		{
			TestGame.Start();
			// The shipped text is kept for the restores below and in the finally block.
			string shipped = File.ReadAllText(TestGame.MainJson);
			// The replacement matches the exact whitespace of the update block. Each later file
			// write starts from this text or from the shipped one.
			string update = shipped.Replace("\"enabled\": false,\n\t\t\"url\": \"\"", "\"enabled\": true,\n\t\t\"url\": \"market://update\"");
			try
			{
				// A required update offers no putting off: its button opens the store and the start goes no further.
				File.WriteAllText(TestGame.MainJson, update.Replace("\"required\": false", "\"required\": true"));
				// BeginGame rereads the file and offers the update before the game starts.
				CoreBase.Instance.BeginGame();
				UpdateContent content = TestGame.Opened<UpdateDialog>().GetChilds<UpdateContent>(true).Single();
				Assert.True(content.IsRequired);
				// UpdateClick logs the store's address, and the log is read up to the quit line.
				Assert.Contains("Application.OpenURL: market://update", TestGame.Logged(content.UpdateClick, "Application.Quit"));
				// The required update left the game unstarted.
				Assert.False(CoreBase.Game.IsStarted);

				File.WriteAllText(TestGame.MainJson, update);
				CoreBase.Instance.BeginGame();
				content = TestGame.Opened<UpdateDialog>().GetChilds<UpdateContent>(true).Single();
				Assert.False(content.IsRequired);
				// Declining the update that is not required lets the start go on until the game
				// runs and the load screen hides.
				content.NoClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted && !Ngui.gui.LoadScreenPanel.Visible);

				// Only the maintenance flag changes. The update block is back to its shipped
				// state.
				File.WriteAllText(TestGame.MainJson, shipped.Replace("\"maintenance\": {\n\t\t\"enabled\": false", "\"maintenance\": {\n\t\t\"enabled\": true"));
				CoreBase.Instance.BeginGame();
				MaintenanceDialog maintenance = TestGame.Opened<MaintenanceDialog>();
				// Twenty frames pass with the game still unstarted and the load screen still
				// showing.
				TestGame.RunFrames(20);
				Assert.False(CoreBase.Game.IsStarted);
				Assert.True(Ngui.gui.LoadScreenPanel.Visible);
				// The maintenance over, its Restart starts the game.
				File.WriteAllText(TestGame.MainJson, shipped);
				maintenance.GetChilds<MaintenanceContent>(true).Single().RestartClick();
				TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted && !Ngui.gui.LoadScreenPanel.Visible);
			}
			finally
			{
				// The shipped file goes back even when a check fails, before Start runs.
				File.WriteAllText(TestGame.MainJson, shipped);
				TestGame.Start();
			}
		}

		[Fact]
		public void Job61TheServersRefusalsBanAndDropOpenTheirDialogsWhoseRestartLogsInAgain()
		{
			TestGame.Start();
			try
			{
				// Login error 23 opens the server-not-ready dialog.
				TestGame.LogInTo("\"loginError\": 23");
				ServerNotReadyDialog notReady = TestGame.Opened<ServerNotReadyDialog>();
				// Restart must send the login command again.
				TestGame.Logged(notReady.GetChilds<ServerNotReadyContent>(true).Single().RestartClick, "> [{\"e\":\"usr.atn\"");
				// The repeated refusal opens a new dialog, not the same object.
				Assert.NotSame(notReady, TestGame.Opened<ServerNotReadyDialog>());
				// A refused login shows the server's error code.
				TestGame.LogInTo("\"loginError\": 3");
				ConnectionErrorContent refused = TestGame.Opened<ConnectionErrorDialog>().GetChilds<ConnectionErrorContent>(true).Single();
				Assert.True(refused.ErrorCodeVisible);
				// The code is put into the language's "code of error" format as text.
				Assert.Equal(string.Format(Language.Message.CodeOfError, "3"), refused.ErrorCodeText);
				// A ban in the login state opens the ban alert.
				TestGame.LogInTo("\"ban\": 1");
				TestGame.Opened<BannedAlertDialog>();
				TestGame.LogInTo("\"dropAfter\": 1");
				// With "dropAfter", the game first starts, and the server drops the connection
				// after that.
				TestGame.RunFramesUntil(() => CoreBase.Game.IsStarted);
				ConnectionErrorContent dropped = TestGame.Opened<ConnectionErrorDialog>().GetChilds<ConnectionErrorContent>(true).Single();
				Assert.Equal("Connection closed by the server", dropped.ErrorDescriptionText);
				// The drop leaves the game unstarted again.
				Assert.False(CoreBase.Game.IsStarted);
				Assert.Equal(Language.Common.Restart, dropped.RestartCaption);
				dropped.RestartClick();
				// Restart logs in anew as a fresh player, whose terms dialog opens and is
				// accepted.
				TestGame.Opened<TermsOfUseDialog>().AcceptClick();
			}
			finally
			{
				// Start restores the usual game after the fresh logins.
				TestGame.Start();
			}
		}
	}
}
