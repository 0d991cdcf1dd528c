/*
 * Each test builds a throwaway game. The constructor swaps CoreBase's static Server, Game and
 * PersistentCoroutines and CityView_v2.Instance for fresh objects, gives the Game user 7 and an
 * empty dictionary, and then creates the managers. Dispose puts the saved statics back and
 * destroys the game object. Tests feed server messages through Receive and assert on the user's
 * collections, the managers' static lookups, and the order and content of the events the managers
 * raise. Because this state is static, the PlayerLoop collection keeps these tests from running
 * alongside the others in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using Server;
using UnityEngine;
using Xunit;
using static Client.Tests.ServerPluginTests;

namespace Client.Tests
{
	/// <summary>
	/// The managers' rules: server messages fed through ServerController's dispatch reach the
	/// managers a fresh Game creates as at login, and the player's state, the managers' queries and
	/// their events follow.
	/// </summary>
	[Collection("PlayerLoop")]
	public class ManagerTests : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so the statics present before this
		/// test are captured here before SetStatic replaces them. Dispose restores these same
		/// values.
		/// </summary>
		private readonly ServerController _previousServer = CoreBase.Server;
		private readonly Game _previousGame = CoreBase.Game;
		/// <summary>
		/// The controller comes from ServerPluginTests.Controller and is the one Receive dispatches
		/// through.
		/// </summary>
		private readonly ServerController _server = Controller();
		private readonly GameObject _gameObject = new GameObject("Game");
		private readonly User _user = new User { Id = 7 };
		private readonly CityView_v2 _previousCityView = CityView_v2.Instance;
		private readonly PersistentCoroutines _previousCoroutines = CoreBase.PersistentCoroutines;
		private readonly Game _game;

		public ManagerTests()
		{
			// Game is added as a component, so DestroyImmediate on the game object in Dispose
			// removes it together with the other components.
			_game = _gameObject.AddComponent<Game>();
			// The dictionary starts empty. Tests that need entries, such as the buildings test,
			// add them themselves.
			_game.Dictionary = new DictionaryInfo.Dictionary();
			SetStatic("Server", _server);
			SetStatic("Game", _game);
			// The coroutines the managers start go with the game object.
			SetStatic("PersistentCoroutines", _gameObject.AddComponent<PersistentCoroutines>());
			// The units manager listens to the city view the scene holds.
			typeof(CityView_v2).GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { _gameObject.AddComponent<CityViewImpl>() });
			typeof(Game).GetProperty("User").GetSetMethod(true).Invoke(_game, new object[] { _user });
			// CreateManagers runs last, once the server, game, coroutines, city view and user are
			// all set, so the managers it builds see this test's objects.
			_game.CreateManagers();
		}

		public void Dispose()
		{
			// The statics point back at the saved objects before the game object is destroyed.
			SetStatic("Server", _previousServer);
			SetStatic("Game", _previousGame);
			SetStatic("PersistentCoroutines", _previousCoroutines);
			typeof(CityView_v2).GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { _previousCityView });
			UnityEngine.Object.DestroyImmediate(_gameObject);
		}

		private static void SetStatic(string name, object value)
		{
			// GetSetMethod(true) also returns a non-public setter, and it is invoked with a null
			// target because the CoreBase properties are static.
			typeof(CoreBase).GetProperty(name).GetSetMethod(true).Invoke(null, new[] { value });
		}

		private void Receive(string json)
		{
			// Messages are written with single quotes so they need no escaping in C#. Every single
			// quote becomes a double quote, so a test message cannot carry an apostrophe in its
			// text.
			ServerPluginTests.Receive(_server, json.Replace('\'', '"'));
		}

		[Fact]
		public void MarchesReinforcementsDefendersAndForeignMarchesKeepTheirCities()
		{
			var seen = new List<string>();
			MarchManager marches = _game.MarchManager;
			marches.QueueChanged += (type, cityId, keys) => seen.Add("march " + type + " " + cityId + " " + string.Join(",", keys));
			marches.ReinforceChanged += (type, cityId, keys) => seen.Add("reinforce " + type + " " + cityId + " " + string.Join(",", keys));
			marches.DefenceChanged += (type, cityId, keys) => seen.Add("defence " + type + " " + cityId + " " + string.Join(",", keys));
			marches.ForeignMarchChanged += (type, keys) => seen.Add("foreign " + type + " " + string.Join(",", keys));

			// Two marches in one message raise a single Add event carrying both keys, m1,m2.
			Receive("{'e':'mrq.add','cid':1,'mrq':[{'mkk':'m1','mid':1,'t':60,'s':60},{'mkk':'m2','mid':1,'t':60,'s':60}]}");
			Receive("{'e':'mrq.del','cid':1,'mrq':[{'mkk':'m1'}]}");
			Assert.False(MarchManager.IsAssaultCreatorMarchExist(1));
			// Changing m2's type to AssaultCreator is what makes IsAssaultCreatorMarchExist true
			// for city 1.
			Receive("{'e':'mrq.upd','cid':1,'mrq':[{'mkk':'m2','mid':" + (int)MarchType.AssaultCreator + "}]}");
			Assert.True(MarchManager.IsAssaultCreatorMarchExist(1));
			Receive("{'e':'rnf.add','cid':1,'rnf':[{'rkk':'r1'}]}");
			Receive("{'e':'def.add','cid':1,'def':[{'dkk':'d1'},{'dkk':'d2'}]}");
			Receive("{'e':'def.del','cid':1,'def':[{'dkk':'d1'}]}");
			// A foreign march has no top-level cid. Its city comes from lcn.cid, and its event
			// carries no city id.
			Receive("{'e':'mnt.add','mnt':[{'nkk':'f1','t':30,'s':60,'lcn':{'cid':1}}]}");

			CityData city = _user.GetCity(1);
			// The events come in message order, and each lists only the keys its message touched.
			Assert.Equal(new[] { "march Add 1 m1,m2", "march Remove 1 m1", "march Update 1 m2", "reinforce Add 1 r1", "defence Add 1 d1,d2", "defence Remove 1 d1", "foreign Add f1" }, seen);
			Assert.Equal(new[] { "m2" }, city.March.Keys);
			Assert.Equal(new[] { "r1" }, city.ReinforceMarch.Keys);
			Assert.Equal(new[] { "d2" }, city.DefenceMarch.Keys);
			Assert.Equal(new[] { "f1" }, city.ForeignMarch.Keys);
		}
		[Fact]
		public void BuildingsConstructionAndDemolitionQueuesFollowTheServer()
		{
			// Dictionary entries with empty level lists are registered for building ids 4 and 5
			// before bld.add names them.
			foreach (int id in new[] { 4, 5 })
				_game.Dictionary.Buildings[id] = new DictionaryInfo.CityBuilding(SimpleJson.JSON.Parse("{\"id\":" + id + ",\"levels\":[]}"));
			var seen = new List<string>();
			BuildingManager buildings = _game.BuildingManager;
			buildings.Changed += (type, cityId, keys) => seen.Add("building " + type + " " + string.Join(",", keys));
			buildings.QueueChanged += (type, cityId, keys) => seen.Add("queue " + type + " " + string.Join(",", keys));
			buildings.DestroyChanged += (type, cityId, keys) => seen.Add("destroy " + type + " " + string.Join(",", keys));

			Receive("{'e':'bld.add','cid':1,'bld':[{'bid':4,'bkk':'b1','l':1,'pid':7},{'bid':5,'bkk':'b2','l':3,'pid':8}]}");
			// The update sends only the key and the new level, which moves b1 from level 1 to 2.
			Receive("{'e':'bld.upd','cid':1,'bld':[{'bkk':'b1','l':2}]}");
			Receive("{'e':'blq.add','cid':1,'blq':[{'bkk':'b1','ckk':'q1','t':30,'s':60}]}");
			Receive("{'e':'drq.add','cid':1,'drq':[{'bkk':'b2','dkk':'d1','t':30,'s':60}]}");
			CityData city = _user.GetCity(1);
			Assert.Equal(2, city.Buildings["b1"].Level);
			Assert.Equal(new[] { "q1" }, city.BuildingsQueue.Keys);
			// the demolition is known by its demolition key, as the progress list looks it up
			Assert.Equal(new[] { "d1" }, city.DestroyQueue.Keys);
			Assert.Same(city.DestroyQueue["d1"], DataHelper.GetBuildingDestroyData("d1"));

			Receive("{'e':'blq.del','cid':1,'blq':[{'bkk':'b1','ckk':'q1'}]}");
			Receive("{'e':'drq.del','cid':1,'drq':[{'bkk':'b2','dkk':'d1'}]}");
			// The queue entries go first, then building b2 itself.
			Receive("{'e':'bld.del','cid':1,'bld':[{'bkk':'b2'}]}");

			Assert.Empty(city.BuildingsQueue);
			Assert.Empty(city.DestroyQueue);
			Assert.Equal(new[] { "b1" }, city.Buildings.Keys);
			Assert.Equal(new[] { "building Add b1,b2", "building Update b1", "queue Add q1", "destroy Add d1",
				"queue Remove q1", "destroy Remove d1", "building Remove b2" }, seen);
		}

		[Fact]
		public void CityNameResourcesAndMoveFollowTheCityState()
		{
			var changed = new List<int>();
			_game.CityManager.CityChanged += changed.Add;

			// kid becomes the city's Point.Z.
			Receive("{'e':'cty.upd','cid':1,'n':'Home','x':10,'y':20,'kid':3}");
			Receive("{'e':'rss.upd','cid':1,'rss':[{'rid':1,'v':100,'g':2.5,'c':1000},{'rid':2,'v':999,'g':5,'c':1000},{'rid':3,'v':10,'g':-20,'c':1000}]}");
			CityData city = _user.GetCity(1);
			// Kept so the check below can show that the second rss.upd changes this same object.
			CityResourceData food = city.Resources[(ResourceType)1];
			// Resource 1 now holds 200 with a gain of 2.5.
			Receive("{'e':'rss.upd','cid':1,'rss':[{'rid':1,'v':200,'g':2.5,'t':2.5,'c':1000}]}");

			Assert.Equal("Home", city.Name);
			Assert.Equal(3, city.Point.Z);
			// a known resource is updated in place, so the ticking value is the one the city shows
			Assert.Same(food, city.Resources[(ResourceType)1]);
			// A tick of 1 gives 200 + 2.5 × 1 = 202.5. Resource 2 would reach 999 + 5 = 1004, and
			// resource 3 would reach 10 − 20 = −10.
			_game.CityManager.UpdateResourceTime(1f);
			Assert.Equal(202.5, city.Resources[(ResourceType)1].Value, 1);
			// the gain stops at the capacity, and a loss at zero
			Assert.Equal(1000, city.Resources[(ResourceType)2].Value);
			Assert.Equal(0, city.Resources[(ResourceType)3].Value);
			// CityChanged fired four times in all, always with city 1.
			Assert.Equal(new[] { 1, 1, 1, 1 }, changed);

			// The move check passes until a defence march is stationed in the city.
			Assert.True(_game.CityManager.CheckCityMove(1));
			Receive("{'e':'def.add','cid':1,'def':[{'dkk':'d1'}]}");
			Assert.False(_game.CityManager.CheckCityMove(1));
		}

		[Fact]
		public void UnitsTrainingQueueAndRecoveringCounts()
		{
			var seen = new List<string>();
			UnitsManager units = _game.UnitsManager;
			// Unit ids are cast to int so the event text shows numbers.
			units.Changed += (type, cityId, ids) => seen.Add("units " + type + " " + string.Join(",", ids.Select(i => (int)i)));
			units.QueueChanged += (type, cityId, keys) => seen.Add("queue " + type + " " + string.Join(",", keys));
			units.RecoveryChanged += (type, cityId, ids) => seen.Add("recovery " + type + " " + string.Join(",", ids.Select(i => (int)i)));

			// The first unt.upd creates both units, yet the event type is Update.
			Receive("{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':10},{'uid':2,'c':5}]}");
			CityData city = _user.GetCity(1);
			UnitData first = city.Units[(UnitId)1];
			Receive("{'e':'unt.upd','cid':1,'unt':[{'uid':1,'c':15}]}");
			Receive("{'e':'unt.del','cid':1,'unt':[{'uid':2}]}");
			Receive("{'e':'utq.add','cid':1,'utq':[{'uid':1,'c':3,'tkk':'t1','t':30,'s':60}]}");
			// lzr messages feed the user's RecoveryUnits and leave the city's units alone. Unit 1
			// recovers 10 and unit 2 recovers 3.
			Receive("{'e':'lzr.add','cid':1,'unt':[{'uid':1,'c':10},{'uid':2,'c':3}]}");
			// Removal subtracts cnt: unit 1 goes 10 − 4 = 6, and unit 2 goes 3 − 12, below zero.
			// Unknown unit 9 is ignored and does not appear in the event.
			Receive("{'e':'lzr.del','cid':1,'unt':[{'uid':1,'cnt':4},{'uid':2,'cnt':12},{'uid':9,'cnt':1}]}");

			// an update merges into the unit already held
			Assert.Same(first, city.Units[(UnitId)1]);
			Assert.Equal(15, first.Count);
			Assert.Equal(new[] { (UnitId)1 }, city.Units.Keys);
			Assert.Equal(new[] { "t1" }, city.UnitsQueue.Keys);
			// a removal lowers the recovering count and drops what reaches zero
			Assert.Equal(6, _user.RecoveryUnits[(UnitId)1]);
			Assert.False(_user.RecoveryUnits.ContainsKey((UnitId)2));
			Assert.Equal(new[] { "units Update 1,2", "units Update 1", "units Remove 2", "queue Add t1", "recovery Add 1,2", "recovery Remove 1,2" }, seen);
		}

		[Fact]
		public void ResearchLevelsAndQueueByType()
		{
			var queue = new List<string>();
			_game.ResearchManager.QueueChanged += (type, keys) => queue.Add(type + " " + string.Join(",", keys));

			// Research messages carry no city id, and levels go straight into the user's Research
			// by type.
			Receive("{'e':'rsc.add','rsc':[{'rid':1,'l':2},{'rid':2,'l':1}]}");
			Receive("{'e':'rsc.upd','rsc':[{'rid':1,'l':3}]}");
			// Type 2 queues its step to level 2 under key e1, so type 1 has no queue entry.
			Receive("{'e':'rsq.add','rsq':[{'rid':2,'l':2,'ekk':'e1','t':30,'s':60}]}");

			Assert.Equal(3, _user.Research[(ResearchType)1]);
			Assert.Equal("e1", ResearchManager.FindResearchQueueByType((ResearchType)2).QueueKey);
			Assert.Null(ResearchManager.FindResearchQueueByType((ResearchType)1));

			// A research queue entry is removed by its key alone.
			Receive("{'e':'rsq.del','rsq':[{'ekk':'e1'}]}");
			Assert.Null(ResearchManager.FindResearchQueueByType((ResearchType)2));
			Assert.Equal(new[] { "Add e1", "Remove e1" }, queue);
		}

		[Fact]
		public void ItemsAreAddedCountedAndRemoved()
		{
			var seen = new List<string>();
			_game.ItemManager.ItemsChanged += (type, ids) => seen.Add(type + " " + string.Join(",", ids));

			// Items are keyed by iid, and the later update changes item 5's count to 7 on the same
			// object.
			Receive("{'e':'itm.add','itm':[{'iid':5,'c':2},{'iid':6,'c':1}]}");
			ItemData item = _user.Items[5];
			Receive("{'e':'itm.upd','itm':[{'iid':5,'c':7}]}");
			Receive("{'e':'itm.del','itm':[{'iid':6}]}");

			Assert.Same(item, _user.Items[5]);
			Assert.Equal(7, item.Count);
			Assert.Equal(new[] { 5 }, _user.Items.Keys);
			Assert.Equal(new[] { "Add 5,6", "Update 5", "Remove 6" }, seen);
		}

		[Fact]
		public void HeroLevelEventOnlyWhenTheLevelRises()
		{
			var levels = new List<int>();
			_game.HeroManager.HeroLevelChanged += levels.Add;

			Receive("{'e':'her.add','cid':1,'her':{'l':1,'x':10}}");
			HeroData hero = _user.GetCity(1).Hero;
			// a state update at the same level is no level-up
			Receive("{'e':'her.stt','cid':1,'her':{'l':1,'x':20}}");
			// Only this message raises HeroLevelChanged, with the new level 2, and the hero stays
			// the object her.add created.
			Receive("{'e':'her.lvl','cid':1,'her':{'l':2,'x':0}}");

			Assert.Same(hero, _user.GetCity(1).Hero);
			Assert.Equal(2, hero.Level);
			Assert.Equal(new[] { 2 }, levels);
		}

		[Fact]
		public void ChatRoomsKeepTheirLastMessagesAndTheAllianceRoomEmptiesWithTheAlliance()
		{
			var last = new List<string>();
			int allianceCleared = 0;
			ChatManager chat = _game.ChatManager;
			chat.MessagesAdded += message => last.Add(message.Message);
			chat.UpdateAllianceMessages += () => allianceCleared++;

			// One message more than MaxRoomMessages goes to the public room, so the oldest, p1,
			// has to drop. The literal p101 below ties the test to a cap of 100.
			var lines = Enumerable.Range(1, ChatManager.MaxRoomMessages + 1)
				.Select(i => "{'rid':" + (int)ChatRoomType.Public + ",'m':'p" + i + "'}");
			Receive("{'e':'cht.add','cht':[" + string.Join(",", lines) + "]}");
			Receive("{'e':'cht.add','cht':[{'rid':" + (int)ChatRoomType.Alliance + ",'m':'a1'}]}");

			List<ChatData> room = chat.GetMessages(ChatRoomType.Public, 0);
			Assert.Equal(ChatManager.MaxRoomMessages, room.Count);
			// With p1 gone the room starts at p2, and reading from index MaxRoomMessages − 1 gives
			// only the newest message.
			Assert.Equal("p2", room[0].Message);
			Assert.Equal(new[] { "p101" }, chat.GetMessages(ChatRoomType.Public, ChatManager.MaxRoomMessages - 1).Select(m => m.Message));
			Assert.Equal(new[] { "a1" }, chat.GetMessages(ChatRoomType.Alliance, 0).Select(m => m.Message));
			// MessagesAdded fired once per cht.add message and carried only that message's last
			// entry.
			Assert.Equal(new[] { "p101", "a1" }, last);

			// Joining an alliance empties the alliance room and raises UpdateAllianceMessages
			// once.
			Receive("{'e':'aln.add','aln':{'aid':3}}");
			Assert.Empty(chat.GetMessages(ChatRoomType.Alliance, 0));
			Assert.Equal(1, allianceCleared);
		}

		[Fact]
		public void NewsCountsTheUnreadUntilRead()
		{
			int changes = 0;
			NewsManager news = _game.NewsManager;
			news.NewsAdd += () => changes++;
			news.ReadedNewsUpdate += () => changes++;
			news.ReadAll += () => changes++;

			// NotReadedCount follows nop, here 2.
			Receive("{'e':'usr.nws','cnt':5,'nop':2}");
			Assert.Equal(2, _game.NewsStatusData.NotReadedCount);
			// Reading one piece of news lowers the count from 2 to 1.
			Receive("{'e':'act.nws','nid':4}");
			Assert.Equal(1, _game.NewsStatusData.NotReadedCount);
			Receive("{'e':'usr.nws','cnt':6,'nop':3}");
			// usr.rns brings the count to 0, even after nop 3.
			Receive("{'e':'usr.rns'}");

			Assert.Equal(0, _game.NewsStatusData.NotReadedCount);
			// The three news events were raised four times in total.
			Assert.Equal(4, changes);
		}

		[Fact]
		public void MailCountersGiveTheCurrentAndThePreviousCount()
		{
			var seen = new List<string>();
			// previous is null for a group's first counter and afterwards holds the counter that
			// was replaced.
			_game.MailManager.CounterChanged += (current, previous) => seen.Add(current.Count + "/" + current.Unread + (previous == null ? "" : " was " + previous.Count + "/" + previous.Unread));

			Receive("{'e':'mlc.upd','mlc':[{'gid':" + (int)MailGroup.Private + ",'t':4,'u':1}]}");
			Receive("{'e':'mlc.upd','mlc':[{'gid':" + (int)MailGroup.Private + ",'t':5,'u':2}]}");

			Assert.Equal(new[] { "4/1", "5/2 was 4/1" }, seen);
			// PrivateUnreadCount follows u of the private group's latest counter.
			Assert.Equal(2, _user.PrivateUnreadCount);
		}

		[Fact]
		public void AllianceMembersJoinLeaveAndAllGoWithTheAlliance()
		{
			var changes = new List<UpdateTypes>();
			_game.AllianceManager.AllianceChanged += changes.Add;

			Receive("{'e':'aln.add','aln':{'aid':3,'mc':2}}");
			// mmb.add lists members 7 and 8 and mmb.add1 adds 9. Sending 8 again with a rank adds
			// no second entry.
			Receive("{'e':'mmb.add','mmb':[{'usr':{'uid':7}},{'usr':{'uid':8}}]}");
			Receive("{'e':'mmb.add1','mmb':[{'usr':{'uid':9}}]}");
			Receive("{'e':'mmb.add1','mmb':[{'usr':{'uid':8},'r':2}]}");
			// mmb.del names one user, 7, which leaves 8 and 9.
			Receive("{'e':'mmb.del','usr':{'uid':7}}");

			Assert.Equal(3, _user.Alliance.Id);
			Assert.Equal(new[] { 8, 9 }, _user.AllianceMembers.List.Select(m => m.User.Id));
			Assert.Equal(2, _user.AllianceMembersCount);

			Receive("{'e':'aln.rmv'}");
			Assert.Null(_user.Alliance);
			Assert.Empty(_user.AllianceMembers.List);
			// Only the alliance's arrival and removal raise AllianceChanged. The member messages
			// raise nothing.
			Assert.Equal(new[] { UpdateTypes.Create, UpdateTypes.Remove }, changes);
		}

		[Fact]
		public void TasksKeepOneRunningTaskPerClass()
		{
			TaskManager tasks = _game.TaskManager;
			// Every task message here is for the Simple class, passed as cid.
			string simple = "'cid':" + (int)TaskClass.Simple;

			// Tasks a and b are both Finished, with t 100 and 50, and c is Inactive. Task a takes
			// the Simple slot.
			Receive("{'e':'tcc.add'," + simple + ",'tsc':[{'tid':'a','sid':" + (int)TaskStatus.Finished + ",'t':100,'s':100}," +
				"{'tid':'b','sid':" + (int)TaskStatus.Finished + ",'t':50,'s':100},{'tid':'c','sid':" + (int)TaskStatus.Inactive + "}]}");
			Assert.Equal("a", tasks.activeTaskSimple.Id);
			Assert.Equal(1, tasks.AvailableTasksCount);

			// Completing a frees the slot and counts one completed task. Task b, though Finished,
			// does not take the slot.
			Receive("{'e':'tsc.upd'," + simple + ",'tsc':[{'tid':'a','sid':" + (int)TaskStatus.Completed + "}]}");
			Assert.Null(tasks.activeTaskSimple);
			Assert.Equal(1, tasks.CompletedTasksCount);
			// the freed slot takes the next task that starts running
			Receive("{'e':'tsc.upd'," + simple + ",'tsc':[{'tid':'c','sid':" + (int)TaskStatus.Finished + ",'t':70,'s':100}]}");
			Assert.Same(_user.Tasks["c"], tasks.activeTaskSimple);

			Receive("{'e':'tsc.rmv'," + simple + ",'tsc':[{'tid':'c'}]}");
			Assert.Null(tasks.activeTaskSimple);
			// tcc.rmv clears every task the user holds.
			Receive("{'e':'tcc.rmv'}");
			Assert.Empty(_user.Tasks);
		}

		[Fact]
		public void PlayerMoneyLevelBoostsAndBookmarks()
		{
			var seen = new List<string>();
			_game.UserManager.BoostChanged += (type, ids) => seen.Add(type + " " + string.Join(",", ids.Select(i => (int)i)));

			// A boost is keyed by its bid read as BoostType, and updates change Value on the same
			// object.
			Receive("{'e':'bst.add','bst':[{'bid':3,'v':10,'t':60,'s':60}]}");
			BoostData boost = _user.Boosts[(BoostType)3];
			Receive("{'e':'bst.upd','bst':[{'bid':3,'v':20,'t':60,'s':60}]}");
			Assert.Same(boost, _user.Boosts[(BoostType)3]);
			Assert.Equal(20, boost.Value);
			Receive("{'e':'bst.del','bst':[{'bid':3}]}");
			Assert.Empty(_user.Boosts);
			Assert.Equal(new[] { "Add 3", "Update 3", "Remove 3" }, seen);

			// a bookmark is found by its key and by its place, and goes from both
			Receive("{'e':'bkm.add','bkm':[{'bkk':4,'n':'camp','usr':{'uid':2,'lcn':{'lx':5,'ly':6,'kid':1}}}]}");
			Assert.Same(_user.Bookmarks[4], _user.BookmarksByPoint[new Point(5, 6, 1)]);
			Receive("{'e':'bkm.del','bkm':[{'bkk':4}]}");
			Assert.Empty(_user.Bookmarks);
			Assert.Empty(_user.BookmarksByPoint);
		}

		[Fact]
		public void ContactsAndBlacklistAskForAPlayerOnceAndKeepTheirLists()
		{
			var answers = new List<string>();
			Receive("{'e':'cnt.add','cnt':[{'uid':5,'n':'Olaf','d':'friend'}]}");
			Receive("{'e':'cnt.upd','cnt':[{'uid':5,'d':'old friend'}]}");
			// the update keeps what it does not send
			Assert.Equal("Olaf", _user.Contacts[5].Name);

			// Player 9 gets no answer until cnt.nfo arrives. Asking about player 10 while 9 is
			// still unanswered throws Exception.
			_game.ContactsManager.GetUserInfo(9, user => answers.Add("contact " + user.Id));
			Assert.Throws<Exception>(() => _game.ContactsManager.GetUserInfo(10, user => { }));
			// The cnt.nfo answer calls the callback that was waiting for user 9.
			Receive("{'e':'cnt.nfo','usr':{'uid':9}}");
			// the answer is kept, so the second question is answered at once
			_game.ContactsManager.GetUserInfo(9, user => answers.Add("cached " + user.Id));

			Receive("{'e':'blk.add','blk':[{'uid':11,'n':'Ulf'},{'uid':12,'n':'Bo'}]}");
			Receive("{'e':'blk.del','blk':[{'uid':11}]}");
			Assert.Equal(new[] { 12 }, _user.BlacklistUsers.Keys);
			// The blacklist answers the same way: blk.nfo calls the waiting callback, and later
			// questions are answered from what was kept.
			_game.BlacklistManager.GetUserInfo(12, user => answers.Add("blacklist " + user.Id));
			Receive("{'e':'blk.nfo','usr':{'uid':12}}");
			_game.BlacklistManager.GetUserInfo(12, user => answers.Add("cached " + user.Id));

			// This order shows each cached reply arrives at once, without waiting for another
			// message.
			Assert.Equal(new[] { "contact 9", "cached 9", "blacklist 12", "cached 12" }, answers);
		}

		[Fact]
		public void DailyChestAndLoginBonus()
		{
			DailyBonusManager bonus = _game.DailyBonusManager;
			var taken = new List<int>();
			bonus.DailyLoginBonusGetted += taken.Add;

			// After lct.add and dlo.add the chest is set and the login bonus id is 4.
			Receive("{'e':'lct.add','t':30,'s':60}");
			Receive("{'e':'dlo.add','bid':4}");
			Assert.NotNull(bonus.DailyBonus);
			Assert.Equal(4, bonus.DailyLoginBonusID);

			// Claiming raises DailyLoginBonusGetted with 4 and resets the id to -1.
			bonus.GetDailyLoginBonus();
			Assert.Equal(new[] { 4 }, taken);
			Assert.Equal(-1, bonus.DailyLoginBonusID);
		}

		[Fact]
		public void VipLevelCountsOnlyWhileTheStatusIsActive()
		{
			// With status Active the vip level is the id, 3.
			Receive("{'e':'vps.add','vps':{'id':3,'p':120,'sid':" + (int)VipStatusType.Active + ",'t':60,'s':60}}");
			Assert.Equal(3, _user.VipLevel);

			// The same id with status InActive gives level 0, and the status itself is kept.
			Receive("{'e':'vps.upd','vps':{'id':3,'p':120,'sid':" + (int)VipStatusType.InActive + "}}");
			Assert.Equal(0, _user.VipLevel);
			Assert.Equal(VipStatusType.InActive, _user.VipStatus);
		}

		[Fact]
		public void CompetitionsAreKeptOnceAndTheSoonestRunningOneIsTimed()
		{
			var added = new List<string>();
			_game.CompetitionsManager.Added += ids => added.Add(string.Join(",", ids));

			// Competition 11 is running with t 300, and 12 is in preview with t 100.
			Receive("{'e':'cmp.add','cmp':[{'tid':11,'st':" + (int)CompetitionStatus.Started + ",'t':300,'s':600}," +
				"{'tid':12,'st':" + (int)CompetitionStatus.Preview + ",'t':100,'s':600}]}");
			// Sending 11 again leaves its held status alone, and Added fires with an empty id
			// list.
			Receive("{'e':'cmp.add','cmp':[{'tid':11,'st':" + (int)CompetitionStatus.Preview + "}]}");
			Assert.Equal(CompetitionStatus.Started, _user.Competitions[11].CompetitionStatus);
			// GetNotCompletedCompetitions gives 300, the started competition's time. After 11 is
			// deleted it gives 100, the time of the preview that remains.
			Assert.Equal(300, _game.CompetitionsManager.GetNotCompletedCompetitions, 0);

			Receive("{'e':'cmp.del','tid':11}");
			Assert.Equal(new[] { 12 }, _user.Competitions.Keys);
			Assert.Equal(100, _game.CompetitionsManager.GetNotCompletedCompetitions, 0);
			Assert.Equal(new[] { "11,12", "" }, added);
		}

		[Fact]
		public void AssaultsOfTheCurrentCityFollowTheServer()
		{
			var deleted = new List<string>();
			_game.AssaultManager.AssaultDelete += deleted.Add;

			// Assaults go to the user's current city, and mu gives x1 MaxUnits 5.
			Receive("{'e':'ass.add','ass':[{'aid':'x1','mu':5,'rmc':[],'t':60,'s':60},{'aid':'x2','rmc':[],'t':60,'s':60}]}");
			AssaultData first = _user.CurrentCity.Assault["x1"];
			// ass.upd carries one assault at the top level and merges into the held object,
			// raising mu from 5 to 8.
			Receive("{'e':'ass.upd','aid':'x1','mu':8,'rmc':[],'t':60,'s':60}");
			// Deleting x2 raises AssaultDelete with its id.
			Receive("{'e':'ass.del','aid':'x2'}");

			Assert.Same(first, _user.CurrentCity.Assault["x1"]);
			Assert.Equal(8, first.MaxUnits);
			Assert.Equal(new[] { "x1" }, _user.CurrentCity.Assault.Keys);
			Assert.Equal(new[] { "x2" }, deleted);
		}
		[Fact]
		public void QuestsCompleteAndClose()
		{
			var seen = new List<QuestChangedType>();
			_game.QuestManager.Changed += (data, type) => seen.Add(type);

			// qsc lists completed quests and qsd closed ones. Quest 5 appears in both and ends
			// Closed, while 7 appears in neither and reads as Active.
			Receive("{'e':'qsc.add','qsc':[{'qid':5},{'qid':6}]}");
			Receive("{'e':'qsd.add','qsd':[{'qid':5}]}");

			Assert.Equal(QuestStatus.Closed, _user.Quests.GetQuestStatus(5));
			Assert.Equal(QuestStatus.Completed, _user.Quests.GetQuestStatus(6));
			Assert.Equal(QuestStatus.Active, _user.Quests.GetQuestStatus(7));
			// The two messages raised two events in all, not one per quest.
			Assert.Equal(new[] { QuestChangedType.Update, QuestChangedType.ClosedAdded }, seen);
		}

		[Fact]
		public void MaterialsAddUpAndCraftingTakesFourOfTheClassBelow()
		{
			// Material 2 holds 3 of class 1, one short of the 4 that a class-2 craft needs.
			Receive("{'e':'mat.add','mat':[{'mid':2,'cls':[{'cid':1,'c':3}]}]}");
			Assert.False(_game.CraftManager.CraftMaterial(2, (MaterialClassType)2, 1));

			// mat.add adds to the held counts, so class 1 becomes 3 + 2 = 5.
			Receive("{'e':'mat.add','mat':[{'mid':2,'cls':[{'cid':1,'c':2},{'cid':2,'c':1}]}]}");
			Assert.Equal(5, _user.Materials[2].Classes[(MaterialClassType)1]);
			// One class-2 craft uses 4 of class 1 and leaves 1. Two crafts would need 8, so the
			// next call fails.
			Assert.True(_game.CraftManager.CraftMaterial(2, (MaterialClassType)2, 1));
			Assert.False(_game.CraftManager.CraftMaterial(2, (MaterialClassType)2, 2));
			// the lowest class is found, not crafted
			Assert.False(_game.CraftManager.CraftMaterial(2, (MaterialClassType)1, 1));

			// Deleting every class of material 2 removes the material itself.
			Receive("{'e':'mat.del','mat':[{'mid':2,'cls':[{'cid':1},{'cid':2}]}]}");
			Assert.False(_user.Materials.ContainsKey(2));
		}

		[Fact]
		public void AcesAndTheirUpgradeQueueBelongToTheirCity()
		{
			var queue = new List<string>();
			_game.AcesManager.UpgradeQueueChanged += (type, key) => queue.Add(type + " " + key);

			// Ace 1 belongs to city 2, and ace 3 carries no cid.
			Receive("{'e':'ace.lst','aces':[{'aid':1,'l':1,'cid':2},{'aid':3,'l':1}]}");
			Receive("{'e':'ace.upd','aid':1,'l':2,'cid':2}");
			// The upgrade queue entry is keyed by pid, u1, in city 2.
			Receive("{'e':'ace.uqa','pid':'u1','aid':1,'cid':2,'t':60,'s':60}");

			Assert.Equal(2, _user.GetCity(2).Aces[1].Level);
			// an ace without a city is the current city's
			Assert.Equal(new[] { 3 }, _user.CurrentCity.Aces.Keys);
			Assert.Equal(new[] { "u1" }, _user.GetCity(2).AcesUpgradeQueue.Keys);

			Receive("{'e':'ace.uqr','pid':'u1','aid':1,'cid':2}");
			Assert.Empty(_user.GetCity(2).AcesUpgradeQueue);
			Assert.Equal(new[] { "Add u1", "Remove u1" }, queue);
		}
		[Fact]
		public void WorldSectorKeepsTheLocationsItListsAndDropsTheRest()
		{
			var emptied = new List<string>();
			_game.KingdomManager.SectorReceived += (sector, empty) => emptied.AddRange(empty.Select(p => p.X + "," + p.Y));
			int city = (int)LocationType.City;

			// The sector update for kid 1 at sector 0,0 lists two cities. lcn.upd then adds two
			// single places, 3,4 inside that sector and 20,20 outside it.
			Receive("{'e':'wld.upd','kid':1,'sx':0,'sy':0,'cs':[{'lx':1,'ly':2,'kid':1,'lid':" + city + "},{'lx':2,'ly':3,'kid':1,'lid':" + city + "}]}");
			Receive("{'e':'lcn.upd','cs':[{'lx':3,'ly':4,'kid':1,'lid':" + city + "},{'lx':20,'ly':20,'kid':1,'lid':" + city + "}]}");
			Assert.Equal(4, _user.WorldLocations.Count);

			// the sector (x 0-3, y 0-7) now holds one location; a place outside it stays
			Receive("{'e':'wld.upd','kid':1,'sx':0,'sy':0,'cs':[{'lx':1,'ly':2,'kid':1,'lid':" + city + "}]}");
			Assert.Equal(new[] { "1,2", "20,20" }, _user.WorldLocations.Keys.Select(p => p.X + "," + p.Y).OrderBy(k => k));
			// The sector event lists the places the new update dropped, 2,3 and 3,4.
			Assert.Contains("2,3", emptied);
			Assert.Contains("3,4", emptied);

			// A location update with type Empty removes that place.
			Receive("{'e':'lcn.upd','cs':[{'lx':20,'ly':20,'kid':1,'lid':" + (int)LocationType.Empty + "}]}");
			Assert.Equal(new[] { new Point(1, 2, 1) }, _user.WorldLocations.Keys);
		}
		[Fact]
		public void CounselorsByIdTheActiveOneAndLevelUps()
		{
			var levels = new List<string>();
			_game.CounselorManager.CounselorLevelChanged += (counselor, oldLevel) => levels.Add(counselor.Id + " " + oldLevel + ">" + counselor.Level);

			Receive("{'e':'csl.lst','cid':1,'csl':[{'id':5,'l':1},{'id':6,'l':2}]}");
			// csl.acu makes counselor 5 the active one in city 1.
			Receive("{'e':'csl.acu','cid':1,'csl':{'id':5,'spm':10}}");
			CityData city = _user.GetCity(1);
			Assert.Same(city.Counselors[5], city.ActiveCounselor);

			// an update without an id is the active counselor's
			Receive("{'e':'csl.upd','cid':1,'csl':{'id':0,'l':4}}");
			Assert.Equal(4, city.Counselors[5].Level);
			// A csl.lvl at the level already held, 2, raises nothing. The one to 3 reports the old
			// level 2.
			Receive("{'e':'csl.lvl','cid':1,'csl':{'id':6,'l':2}}");
			Receive("{'e':'csl.lvl','cid':1,'csl':{'id':6,'l':3}}");

			Assert.Equal(new[] { "6 2>3" }, levels);
		}
		[Fact]
		public void BankOffersAreSortedAndAChangeReplacesThemAll()
		{
			var shown = new List<int>();
			_game.BankManager.ShowProposal += proposal => shown.Add(proposal.ProposalId);

			// Offers sort by sr ascending: offer 2 (sr 1) comes first, and 1 and 3, both sr 3,
			// follow in the order 1, 3.
			Receive("{'e':'bnk.add','bnk':[{'ppi':1,'sr':3,'t':60,'s':60},{'ppi':2,'sr':1,'t':60,'s':60},{'ppi':3,'sr':3,'t':60,'s':60}]}");
			Assert.Equal(new[] { 2, 1, 3 }, _game.BankManager.NewSortedProposals.Select(p => p.ProposalId));
			// an offer sent again takes the place of the old one
			Receive("{'e':'bnk.add','bnk':[{'ppi':1,'sr':0,'t':60,'s':60}]}");
			// With sr 0, offer 1 now sorts first.
			Assert.Equal(new[] { 1, 2, 3 }, _game.BankManager.NewSortedProposals.Select(p => p.ProposalId));

			// bnk.upd replaces the whole list, leaving only offer 4.
			Receive("{'e':'bnk.upd','bnk':[{'ppi':4,'sr':2,'t':60,'s':60}]}");
			Assert.Equal(new[] { 4 }, _user.Proposals.Select(p => p.ProposalId));
			Receive("{'e':'bnk.shw','ppi':4}");
			// Showing offer 1, which is no longer held, raises nothing.
			Receive("{'e':'bnk.shw','ppi':1}");
			Assert.Equal(new[] { 4 }, shown);
		}
		[Fact]
		public void UnitImprovementQueueIsFoundByImprovement()
		{
			Receive("{'e':'uiq.add','uiq':[{'ikk':'i1','iid':3,'t':60,'s':60}]}");
			// uiq.upd with a new key adds an entry even though that key did not exist before.
			Receive("{'e':'uiq.upd','uiq':[{'ikk':'i2','iid':4,'t':60,'s':60}]}");
			// Entries are looked up by their improvement id, iid, and return their own queue key.
			Assert.Equal("i1", UnitsImproveManager.FindImproveQueueById(3).QueueKey);
			Assert.Equal("i2", UnitsImproveManager.FindImproveQueueById(4).QueueKey);

			Receive("{'e':'uiq.del','uiq':[{'ikk':'i1'}]}");
			Assert.Null(UnitsImproveManager.FindImproveQueueById(3));
		}

		/// <summary>
		/// Builds the ut field that gives an alliance city update type as its int value.
		/// </summary>
		private static string Ut(AllianceCityUpdateType type)
		{
			return "'ut':" + (int)type;
		}

		[Fact]
		public void AllianceCityConstructionQueuedThenCompletedStandsAmongTheBuildings()
		{
			var changed = new List<string>();
			_game.AllianceCityBuildingManager.ConstructionsChanged += list => changed.Add(string.Join(",", list.Select(b => b.UpdateType)));
			AllianceCity city = _user.AllianceCity;

			// ut Start queues the construction under q1 and adds no building yet.
			Receive("{'e':'act.abb','acb':[{'bid':1,'bkk':'b1','ckk':'q1'," + Ut(AllianceCityUpdateType.Start) + ",'t':60,'s':60}]}");
			Assert.Equal(new[] { "q1" }, city.ConstructionsQueue.Keys);
			Assert.Empty(city.Buildings);
			// ut Complete takes q1 out of the queue and puts b1 among the buildings at level 1.
			Receive("{'e':'acb.upd','acb':[{'bid':1,'bkk':'b1','ckk':'q1','l':1," + Ut(AllianceCityUpdateType.Complete) + "}]}");

			Assert.Empty(city.ConstructionsQueue);
			Assert.Equal(1, city.Buildings["b1"].Level);
			// ConstructionsChanged fired once per message, carrying each entry's update type.
			Assert.Equal(new[] { "Start", "Complete" }, changed);
		}

		[Fact]
		public void AllianceCityConversionIsReplacedAndRemovedByItsResource()
		{
			var conversions = _user.AllianceCity.Conversions;
			// Conversions are keyed by resource id. acc.upd for resource 1 swaps its timer key c1
			// for c3, and acc.del removes resource 2.
			Receive("{'e':'acc.add','rid':1,'ckk':'c1','t':60,'s':60}");
			Receive("{'e':'acc.add','rid':2,'ckk':'c2','t':60,'s':60}");
			Receive("{'e':'acc.upd','rid':1,'ckk':'c3','t':30,'s':60}");
			Receive("{'e':'acc.del','rid':2,'ckk':'c2'}");

			Assert.Equal(new[] { (AllianceResourceType)1 }, conversions.Keys);
			Assert.Equal("c3", conversions[(AllianceResourceType)1].TimerKey);
		}

		[Fact]
		public void AllianceCityRecipeIsLearnedWhenItsResearchCompletesNotWhenCancelled()
		{
			AllianceCity city = _user.AllianceCity;
			// Both recipe researches are queued, keyed by recipe id.
			Receive("{'e':'act.rrs','acr':[{'rid':3,'ckk':'r1'," + Ut(AllianceCityUpdateType.Start) + ",'t':60,'s':60},{'rid':4,'ckk':'r2'," + Ut(AllianceCityUpdateType.Start) + ",'t':60,'s':60}]}");
			Assert.Equal(new[] { 3, 4 }, city.RecipeResearches.Keys);
			// Cancelling 4 drops it from the queue without learning it. Completing 3 drops it and
			// learns the recipe.
			Receive("{'e':'act.crr','acr':[{'rid':4,'ckk':'r2'," + Ut(AllianceCityUpdateType.Cancel) + "}]}");
			Receive("{'e':'acr.upd','acr':[{'rid':3,'ckk':'r1'," + Ut(AllianceCityUpdateType.Complete) + "}]}");

			Assert.Empty(city.RecipeResearches);
			Assert.True(DataHelper.HasAllianceCityRecipe(3));
			Assert.False(DataHelper.HasAllianceCityRecipe(4));
		}

		[Fact]
		public void AllianceResearchCompletedSetsTheLevel()
		{
			var changed = new List<string>();
			_game.AllianceResearchManager.ResearchChanged += (type, update) => changed.Add((int)type + " " + update);

			// ut Add queues the research under e1 and leaves Researches empty. Only Complete sets
			// level 3 and raises ResearchChanged.
			Receive("{'e':'arq.upd','rid':2,'l':3,'ekk':'e1'," + Ut(AllianceCityUpdateType.Add) + ",'t':60,'s':60}");
			Assert.Equal("e1", AllianceResearchManager.FindExplorationQueueByType((AllianceResearchType)2).QueueKey);
			Assert.Empty(_user.AllianceCity.Researches);
			Receive("{'e':'arq.upd','rid':2,'l':3,'ekk':'e1'," + Ut(AllianceCityUpdateType.Complete) + "}");

			Assert.Null(AllianceResearchManager.FindExplorationQueueByType((AllianceResearchType)2));
			Assert.Equal(3, _user.AllianceCity.Researches[(AllianceResearchType)2]);
			Assert.Equal(new[] { "2 Update" }, changed);
		}
	}
}
