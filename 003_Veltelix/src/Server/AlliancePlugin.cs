/*
 * Connects the alliance screens to the game server. The public methods each build a named request
 * with RequestBuilder, attach short-keyed parameters and pass it to the base class's SendAndWait
 * or Send. The constructor subscribes private handlers to incoming event names. Each handler turns
 * the SocketEventData, or one node inside it, into a typed object or plain value and raises the
 * matching public event. Requests and replies are not paired here: a reply reaches callers only
 * through the event its name is wired to. Apart from those event subscriber lists, the class keeps
 * no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using Data;

namespace Server
{
	public class AlliancePlugin : BasePlugin
	{
		/// <summary>
		/// The prefixes do not reliably show direction. ARQ_REQUEST_ADD and ARQ_REQUEST_UPDATE are
		/// only registered as listeners. ARQ_REMOVE_USER_FROM_ALLIANCE and ALLIANCE_ITEM_ORDER are
		/// both sent and listened for. Before reusing a name, check the constructor and the request
		/// methods rather than trusting the prefix.
		/// </summary>
		public const string ARQ_GET_LIST = "act.all";
		public const string ARQ_SEARCH_LIST = "act.als";
		public const string ARQ_CHECK_NAME = "act.acn";
		public const string ARQ_CHECK_TAG = "act.act";
		public const string ARQ_CREATE = "act.acr";
		public const string ARQ_REMOVE = "act.arm";
		public const string ARQ_GET_INFO = "act.ain";
		public const string ARQ_SEND_REQUEST = "act.asr";
		public const string ARQ_CANCEL_REQUEST = "act.ran";
		public const string ARQ_ACCEPT_USER_REQUEST = "act.arc";
		public const string ARQ_DECLINE_USER_REQUEST = "act.ard";
		public const string ARQ_LEAVE_ALLIANCE = "act.alv";
		public const string ARQ_SEND_REQUEST_TO_USER = "act.aru";
		public const string ARQ_CANCEL_REQUEST_TO_USER = "act.arn";
		public const string ARQ_CONFIRM_REQUEST_TO_USER = "act.rac";
		public const string ARQ_DECLINE_REQUEST_TO_USER = "act.rbc";
		public const string ARQ_REMOVE_USER_FROM_ALLIANCE = "act.afa";
		public const string ARQ_READ_BATTLE_MAIL = "act.aba";
		public const string ARQ_READ_BATTLE_MAIL_SHORT = "act.aba2";
		public const string ARQ_READ_ONE_BATTLE_MAIL = "act.abmo";
		public const string ARQ_BATTLE_MAIL_SUBSCRIPTION = "bmu.scr";
		public const string ARQ_WALL_LIST = "act.wll";
		public const string ARQ_WALL_ADD = "act.wad";
		public const string ARQ_WALL_REMOVE = "act.wrm";
		public const string ARQ_CHANGE_STATUS = "act.acs";
		public const string ARQ_ALLIANCE_REQUESTS = "act.rba";
		public const string ARQ_USER_REQUESTS = "act.rta";
		public const string ARQ_REQUEST_ADD = "ral.add";
		public const string ARQ_REQUEST_UPDATE = "ral.upd";
		public const string ARQ_CHANGE_ROLE = "act.ars";
		public const string ARQ_CHANGE_LEADER = "act.ald";
		public const string ARQ_ALLIANCE_MESSAGE = "act.alm";
		public const string ARQ_CHANGE_NAME_AND_TAG = "act.ara";
		public const string ARQ_CHANGE_DESCRIPTION = "act.ads";
		public const string ARQ_CHANGE_GERB = "act.agb";
		public const string ARQ_ALLIANCE_STATISTICS = "act.ast";
		public const string ARQ_ALLIANCE_MAIL_BATTLE_QUANTITY = "act.abc";
		public const string CREATE_RESEARCH_HELP_REQUEST = "act.hre";
		public const string CREATE_CONSTRUCT_HELP_REQUEST = "act.hrc";
		public const string CREATE_UNIT_IMPROVE_HELP_REQUEST = "act.hui";
		public const string ALLIANCE_ITEM_ORDER = "act.bic";
		public const string ALLIANCE_ITEM_BUY = "act.bis";
		public const string ALLIANCE_ITEMS_UPDATE = "sit.upd";
		public const string ALLIANCE_MARKET_HISTORY_COUNT = "shc.upd";
		public const string ADD_ALLIANCE_RULE = "act.ari";
		public const string REMOVE_ALLIANCE_RULE = "act.are";
		public const string GET_ALLIANCE_RULES = "act.arl";
		public const string SORT_ALLIANCE_RULES = "act.aro";
		public const string UPDATE_ALLIANCE_RULE = "act.arp";
		public const string ANC_REMOVED = "ntc.arm";
		public const string ANC_MEMBER_ADD = "ntc.mac";
		public const string ANC_REMOVE_MESSAGE = "ntc.rmc";
		public const string ANC_USER_REQUEST = "ntc.urc";
		public const string ANC_REQUEST_CONFIRMED = "ntc.acd";
		public const string ANC_CONFIRM_FAIL = "ntc.caf";
		/// <summary>
		/// These hold the same strings as ARQ_CHECK_NAME and ARQ_CHECK_TAG, so a name or tag check
		/// is sent and answered under one event name. Changing one string without its twin stops
		/// the reply from reaching CheckNameHandler or CheckTagHandler.
		/// </summary>
		public const string ARS_CHECK_NAME = "act.acn";
		public const string ARS_CHECK_TAG = "act.act";
		public const string ARS_DELETE = "aln.rmv";
		public const string ARS_INFO = "aln.inf";
		public const string ARS_LIST = "aln.lst";
		/// <summary>
		/// The full member list and a single added member arrive under two distinct names, yet both
		/// handlers wrap the same "mmb" array in AllianceMemberEventData.
		/// </summary>
		public const string ARS_MEMBER_LIST = "mmb.add";
		public const string ARS_ADD_USER = "mmb.add1";
		public const string ARS_MEMBER_UPDATE = "mmb.upd";
		public const string ARS_REQUEST_ADD = "alr.add";
		public const string ARS_REQUEST_REMOVE = "alr.rmv";
		public const string ARS_REQUEST_UPDATE = "alr.upd";
		public const string ARS_UPDATE = "aln.upd";
		public const string ARS_REQUESTS_BY_ADD = "rba.add";
		public const string ARS_REQUESTS_BY_REMOVE = "rba.rmv";
		public const string ARS_REQUESTS_TO_ADD = "rta.add";
		public const string ARS_REQUESTS_TO_REMOVE = "rta.rmv";
		public const string ARS_ADD_ALLIANCE = "aln.add";
		public const string ARS_WALL_MESSAGE_ADD = "wll.add";
		public const string ARS_WALL_MESSAGE_REMOVE = "wll.rmv";
		public const string ARS_BATTLE_MAIL_ADD = "bat.add";
		public const string ARS_BATTLE_MAIL_OPEN = "bat.opn";
		public const string ARS_BATTLE_MAIL_REMOVE = "bat.rmv";
		public const string ARS_USER_REQUESTS = "rqu.add";
		public const string ARS_ALLIANCE_REQUESTS = "rqa.add";
		public const string ARS_ALLIANCE_STATISTICS = "aln.sts";
		public const string ARS_MAIL_BATTLE_QUANTITY = "bat.cnt";
		public const string ARS_MEMBER_REMOVED = "mmb.del";
		public const string VALOUR_POINTS_CHANGED = "aln.vpn";
		public const string ALLIANCE_SHOP_HISTORY = "act.shl";
		public const string ALLIANCE_SHOP_HISTORY_ADD = "shi.add";
		public const string ALLIANCE_HELP_REQUEST_ADD = "hur.add";
		public const string ALLIANCE_HELP_REQUEST_DEL = "hur.del";
		public const string ALLIANCE_HELP_REQUEST_UPDATE = "hur.upd";
		public const string CURRENT_USER_HELP_REQUEST_ADD = "hrq.add";
		public const string CURRENT_USER_HELP_REQUEST_UPDATE = "hrq.upd";
		public const string CURRENT_USER_HELP_REQUEST_DEL = "hrq.del";
		public const string UPDATE_HELP_POINTS = "cpn.upd";
		public const string HELP_REQUEST_COMPLETE = "act.hrh";
		public const string LIST_ALL_DIGNITIES = "act.dga";
		public const string LIST_UNUSED_DIGNITIES = "act.dgu";
		public const string ADD_ALL_DIGNITIES = "dga.add";
		public const string ADD_UNUSED_DIGNITIES = "dgu.add";
		public const string SET_DIGNITY = "act.sdg";
		public const string GET_WONDER_STATE = "act.wst";
		public const string UPDATE_WONDER_STATE = "wns.upd";
		public const string DIGNITY_ADD = "dgn.add";
		public const string DIGNITY_REMOVE = "dgn.del";
		public const string REQUEST_WONDER_DEFENDERS = "act.wdf";
		public const string WONDER_DEFENDERS_LIST_RECIEVE = "wnd.def";
		public const string WONDER_UPDATE = "wnd.upd";
		public const string REMOVE_WONDER_DEFENDER = "act.rnw";
		public const string REMOVE_OTHER_WONDER_DEFENDER = "act.rrwl";
		public const string ALLIANCE_GIFTS_LIST = "uap.lst";
		public const string ALLIANCE_GIFT_ADD = "uap.add";
		public const string ALLIANCE_GIFT_REMOVE = "uap.rm";
		public const string ALLIANCE_RULE_ADDED = "aln.ard";
		public const string ALLIANCE_RULE_REMOVED = "aln.arr";
		public const string ALLIANCE_RULES = "aln.arl";
		public const string ALLIANCE_RULE_UPDATED = "aln.aru";
		public const string ALLIANCE_RULES_CHANGED = "ars.unr";
		public const string REQUEST_VALOR_POINTS = "act.gvp";

		/// <summary>
		/// Binds each private handler to one server event name; a handler left out of this table is
		/// never called. Nothing in this class removes the listeners again.
		/// </summary>
		public AlliancePlugin(ServerController server)
		{
			server.AddServerEventListener (ARS_CHECK_NAME, CheckNameHandler);
			server.AddServerEventListener (ARS_CHECK_TAG, CheckTagHandler);

			server.AddServerEventListener (ARS_ADD_ALLIANCE, AddAllianceHandler);	
			server.AddServerEventListener (ARS_DELETE, DeleteAllianceHandler);	
			server.AddServerEventListener (ARS_INFO, AllianceInfoHandler);	
			server.AddServerEventListener (ARS_UPDATE, AllianceUpdateHandler);	
			server.AddServerEventListener (ARS_LIST, AllianceListHandler);	
			server.AddServerEventListener (ARS_MEMBER_LIST, AllianceMemberListHandler);	
			server.AddServerEventListener (ARS_MEMBER_UPDATE, AllianceMemberUpdateHandler);	
			server.AddServerEventListener (ARS_ADD_USER, AllianceAddMemberHandler);	

			server.AddServerEventListener (ARS_WALL_MESSAGE_ADD, WallMessageAdd);	
			server.AddServerEventListener (ARS_WALL_MESSAGE_REMOVE, WallMessageRemove);

			// Additions and updates both feed the single Requests event, told apart by
			// UpdateTypes. Removals arrive under two names and raise RequestsRemove or
			// RequestsByRemove, which carry the fuller AllianceRequestEventData.
			server.AddServerEventListener (ARQ_REQUEST_ADD, RequestAddHandler);
			server.AddServerEventListener (ARS_REQUESTS_TO_REMOVE, RequestsRemoveHandler);
			server.AddServerEventListener (ARS_REQUESTS_BY_REMOVE, RequestsByRemoveHandler);
			server.AddServerEventListener (ARQ_REQUEST_UPDATE, RequestUpdateHandler);

			// This name is also the one RemoveUserFromAlliance sends. Its arrival raises the
			// payload-free AllianceRemoveUser event.
			server.AddServerEventListener (ARQ_REMOVE_USER_FROM_ALLIANCE, RemoveUserFromAllianceHandler);

			// Both request-list names end in the same RequestsInfo event. A subscriber can only
			// tell them apart by the contents of the data.
			server.AddServerEventListener (ARS_ALLIANCE_REQUESTS, AllianceRequestsHandler);
			server.AddServerEventListener (ARS_USER_REQUESTS, UserRequestsHandler);
			server.AddServerEventListener (ARS_ALLIANCE_STATISTICS, AllianceStatisticsHandler);	
			server.AddServerEventListener (ARS_MAIL_BATTLE_QUANTITY, AllianceMailBattleQuantityHandler);
			server.AddServerEventListener (ARS_MEMBER_REMOVED, AllianceMemberRemovedHandler);

			server.AddServerEventListener (ARS_BATTLE_MAIL_ADD, BattleMailAddHandler);
			server.AddServerEventListener (ARS_BATTLE_MAIL_OPEN, BattleMailOpenHandler);
			server.AddServerEventListener (ARS_BATTLE_MAIL_REMOVE, BattleMailRemoveHandler);

			//new market handlers
			server.AddServerEventListener (VALOUR_POINTS_CHANGED, ValourPointsChangedHandler);
			// The same name is sent by AllianceItemOrder.
			server.AddServerEventListener (ALLIANCE_ITEM_ORDER, AllianceItemBuyHandler);
			server.AddServerEventListener (ALLIANCE_ITEMS_UPDATE, AllianceItemsUpdateHandler);

			//alliance help requests
			server.AddServerEventListener (ALLIANCE_HELP_REQUEST_ADD, AllianceHelpReqAdd);
			server.AddServerEventListener (ALLIANCE_HELP_REQUEST_DEL, AllianceHelpReqDel);
			server.AddServerEventListener (CURRENT_USER_HELP_REQUEST_ADD, CurrentUserHelpReqAdd);
			server.AddServerEventListener (CURRENT_USER_HELP_REQUEST_DEL, CurrentUserHelpReqDel);
			server.AddServerEventListener (CURRENT_USER_HELP_REQUEST_UPDATE, CurrentUserHelpReqUpdate);
			server.AddServerEventListener (ALLIANCE_HELP_REQUEST_UPDATE, AllianceHelpReqUpd);
			server.AddServerEventListener (UPDATE_HELP_POINTS, HelpPointsUpdateHandler);

			server.AddServerEventListener (ALLIANCE_MARKET_HISTORY_COUNT, AllianceMarketHistoryCountHandler);
			server.AddServerEventListener (ALLIANCE_SHOP_HISTORY_ADD, AllianceShopHistoryAddHandler);
		        
			server.AddServerEventListener (ADD_ALL_DIGNITIES, AllDignitiesAddHandler);
			server.AddServerEventListener (ADD_UNUSED_DIGNITIES, UnusedDignitiesAddHandler);
			server.AddServerEventListener (UPDATE_WONDER_STATE, UpdateWonderStateHandler);
			server.AddServerEventListener (DIGNITY_ADD, DignityAddHandler);
			server.AddServerEventListener (DIGNITY_REMOVE, DignityRemoveHandler);

			// Wonder defenders
			server.AddServerEventListener (WONDER_DEFENDERS_LIST_RECIEVE, WonderDefendersListHandler);
			server.AddServerEventListener (WONDER_UPDATE, WonderUpdateHandler);

			// Alliance gifts
			server.AddServerEventListener (ALLIANCE_GIFTS_LIST, AllianceGiftsListHandler);
			server.AddServerEventListener (ALLIANCE_GIFT_ADD, AllianceGiftAddHandler);
			server.AddServerEventListener (ALLIANCE_GIFT_REMOVE, AllianceGiftRemoveHandler);

			// Alliance rules
			server.AddServerEventListener (ALLIANCE_RULE_ADDED, AllianceRuleAddedHandler);
			server.AddServerEventListener (ALLIANCE_RULE_REMOVED, AllianceRuleRemovedHandler);
			server.AddServerEventListener (ALLIANCE_RULES, AllianceRulesHandler);
			server.AddServerEventListener (ALLIANCE_RULE_UPDATED, AllianceRuleUpdatedHandler);
			server.AddServerEventListener (ALLIANCE_RULES_CHANGED, AllianceRulesChangedHandler);
		}

		/// <summary>
		/// Single-field payloads are raised as plain values (long, int, bool, string), larger ones
		/// as wrapper types, and EmptyHandler events carry nothing at all.
		/// </summary>
		public event ParameterHandler<long> ValourPointsChanged;
		public event ParameterHandler<ItemEventData> AllianceItemsUpdateChanged;
		public event ParameterHandler<int> AllianceMarketHistoryCount;
		public event ParameterHandler<AllianceMarketHistoryEventData> AllianceMarketHistoryAdd;
		public event ParameterHandler<bool> NameChecked;
		public event ParameterHandler<bool> TagChecked;
		public event ParameterHandler<AllianceData> AllianceAdded;
		public event ParameterHandler<AllianceData> AllianceUpdate;
		public event EmptyHandler AllianceRemoved;
		public event ParameterHandler<AllianceData> AllianceInfo;
		public event ParameterHandler<AllianceEventData> AllianceList;
		public event ParameterHandler<AllianceMemberEventData> AllianceMemberList;
		public event ParameterHandler<AllianceMemberEventData> AllianceAddMember;
		public event ParameterHandler<AllianceMemberEventData> AllianceMemberUpdate;
		public event EmptyHandler AllianceRemoveUser;
		/// <summary>
		/// These UpdateHandler events pass the change kind first, so one subscriber covers add,
		/// remove and update without separate events.
		/// </summary>
		public event UpdateHandler<AllianceWallMessageEventData> WallMessageChanged;
		public event UpdateHandler<AllianceShortRequestEventData> Requests;
		public event ParameterHandler<AllianceRequestEventData> RequestsRemove;
		public event ParameterHandler<AllianceRequestEventData> RequestsByRemove;
		public event ParameterHandler<AllianceRequestEventData> RequestsInfo;
		public event ParameterHandler<AllianceStatisticsData> Statistics;
		public event ParameterHandler<int> AllianceMailBattleQuantity;
		public event ParameterHandler<UserData> AllianceMemberRemoved;
		public event ParameterHandler<AllianceBattleMailAddEventData> BattleMailAdd;
		public event ParameterHandler<AllianceBattleMailAddEventData> BattleMailOpen;
		public event ParameterHandler<AllianceBattleMailRemoveEventData> BattleMailRemove;

		public event ParameterHandler<AllianceHelpRequestEventData> CurrentUserHelpAdd;
		public event ParameterHandler<AllianceHelpRequestData> CurrentUserHelpUpdate;
		public event ParameterHandler<AllianceHelpRequestData> CurrentUserHelpDel;
		public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpAdd;
		public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpDel;
		public event ParameterHandler<AllianceHelpRequestEventData> AllianceHelpUpd;
		public event ParameterHandler<AllianceHelpPointsData> AllianceHelpPointsUpd;

		public event ParameterHandler<DignityInfoEventData> AddAllDignities;
		public event ParameterHandler<DignityInfoEventData> AddUnusedDignities;
		public event ParameterHandler<WonderStateData> UpdateWonderState;
		public event ParameterHandler<DignityInfoData> DignityAdd;
		public event ParameterHandler<DignityInfoData> DignityRemove;

		public event ParameterHandler<ReinforceEventData> WonderDefendersListRecieve;
		/// <summary>
		/// WonderUpdate is the only three-argument event; WonderUpdateHandler builds all three
		/// arguments from separate payload fields.
		/// </summary>
		public event Parameter3Handler<WonderUpdateReason, LocationType, Point> WonderUpdate;

		public event ParameterHandler<AllianceGiftEventData> AllianceGiftsList;
		public event ParameterHandler<AllianceGiftData> AllianceGiftAdd;
		public event ParameterHandler<int> AllianceGiftRemove;
		public event ParameterHandler<AllianceRuleData> AllianceRuleAdded;
		public event ParameterHandler<string> AllianceRuleRemoved;
		public event ParameterHandler<AllianceRulesData> AllianceRules;
		public event ParameterHandler<AllianceRuleData> AllianceRuleUpdated;
		public event EmptyHandler AllianceRulesChanged;

		/// <summary>
		/// An enum cast accepts any int, so a reason or location code with no named member reaches
		/// subscribers as an unnamed enum value rather than failing here.
		/// </summary>
		void WonderUpdateHandler(SocketEventData data)
		{
			WonderUpdateReason reason = (WonderUpdateReason)data.GetInt("rid");
			LocationType locationType = (LocationType)data.GetInt("lid");
			// The kingdom id goes in as the third constructor argument after x and y. The request
			// overloads below read a Point back as kid = pt.Z, x = pt.X, y = pt.Y.
			Point pt= new Point( data.GetInt("x"), data.GetInt("y"), data.GetInt("kid"));
			
			// Invoking an event with no subscribers would throw a NullReferenceException, so every
			// handler checks for subscribers first. That check also skips building the data object
			// when nobody is listening.
			if (WonderUpdate != null)
			{
				WonderUpdate(reason, locationType, pt);
			}
		}

		void WonderDefendersListHandler(SocketEventData data)
		{
			if (WonderDefendersListRecieve != null)
			{
                // The whole SocketEventData goes to the wrapper, not a single node, so
                // ReinforceEventData decides which fields to read.
                WonderDefendersListRecieve(new ReinforceEventData(data));
			}
		}

		void AllDignitiesAddHandler(SocketEventData data)
			{
				if (AddAllDignities != null)
				{
					// The all and unused dignity lists read the same "dgn" node into the same type
					// along with the receive time; only the raised event differs.
					AddAllDignities(new DignityInfoEventData(data.Data["dgn"] , data.ReceiveTime ));
				}
			}	

		void UnusedDignitiesAddHandler(SocketEventData data)
			{
				if (AddUnusedDignities != null)
				{
					AddUnusedDignities(new DignityInfoEventData(data.Data["dgn"] , data.ReceiveTime));
				}
			}

		void UpdateWonderStateHandler(SocketEventData data)
			{
				if (UpdateWonderState != null)
				{
					// The whole payload root is passed, so the wonder state fields sit at the top
					// level of the message.
					UpdateWonderState(new WonderStateData(data.Data));
				}
			}

		void AllianceShopHistoryAddHandler(SocketEventData data)
		{
			if (AllianceMarketHistoryAdd != null)
			{
				AllianceMarketHistoryAdd(new AllianceMarketHistoryEventData(data));
			}
		}

		void DignityAddHandler(SocketEventData data)
		{
			if (DignityAdd != null)
			{
				// Adding and removing a dignity build the identical DignityInfoData from the whole
				// payload; subscribers learn the direction only from which event fired.
				DignityAdd(new DignityInfoData(data.Data , data.ReceiveTime ));
			}
		}

		void DignityRemoveHandler(SocketEventData data)
		{
			if (DignityRemove != null)
			{
				DignityRemove(new DignityInfoData(data.Data , data.ReceiveTime));
			}
		}


		void AllianceMarketHistoryCountHandler(SocketEventData data)
		{
			if (AllianceMarketHistoryCount != null)
			{
				// Here "c" is read as an int count, while the name and tag checks read "c" as a
				// bool. The meaning of a key depends on the event name.
				AllianceMarketHistoryCount(data.Data["c"].AsInt);
			}
		}

		void AllianceItemsUpdateHandler(SocketEventData data)
		{
			if (AllianceItemsUpdateChanged != null)
			{
				AllianceItemsUpdateChanged(new ItemEventData(data));
			}
		}

		void AllianceItemBuyHandler(SocketEventData data)
		{
		}

		void ValourPointsChangedHandler(SocketEventData data)
		{
			if (ValourPointsChanged != null)
			{
				// Valour points are read as a long, unlike the other counters in this class, which
				// are read as ints.
				ValourPointsChanged (data.Data ["vpn"].AsLong);
			}
		}


		void CheckNameHandler(SocketEventData data)
		{
			if (NameChecked != null)
			{
				// The check result is the single bool under "c"; the name itself is not echoed
				// back in what this handler reads.
				NameChecked (data.Data["c"].AsBool);
			}
		}

		void CheckTagHandler(SocketEventData data)
		{
			if (TagChecked != null)
			{
				TagChecked (data.Data["c"].AsBool);
			}
		}

		void AddAllianceHandler(SocketEventData data)
		{
			if (AllianceAdded != null)
			{
				// Add, info and update all read the "aln" node into AllianceData, so one message
				// shape serves all three events.
				AllianceAdded(new AllianceData (data.Data["aln"]));
			}
		}

		void DeleteAllianceHandler(SocketEventData data)
		{
			if (AllianceRemoved != null)
			{
				// The payload is ignored; subscribers get only the signal that the alliance is
				// gone.
				AllianceRemoved ();
			}
		}

		void AllianceInfoHandler(SocketEventData data)
		{
			if (AllianceInfo != null)
			{
				AllianceInfo(new AllianceData (data.Data["aln"]));
			}
		}

		void AllianceUpdateHandler(SocketEventData data)
		{
			if (AllianceUpdate != null)
			{
				AllianceUpdate(new AllianceData (data.Data["aln"]));
			}
		}

		void AllianceListHandler(SocketEventData data)
		{
			if (AllianceList != null)
			{
				// Unlike AllianceData, which takes one node, AllianceEventData receives the whole
				// SocketEventData.
				AllianceList(new AllianceEventData (data));
			}
		}

		void AllianceMemberListHandler(SocketEventData data)
		{
			if (AllianceMemberList != null)
			{
				// The member array is fetched through GetArray rather than the Data indexer.
				AllianceMemberList(new AllianceMemberEventData(data.GetArray("mmb")));
			}
		}

		void AllianceAddMemberHandler(SocketEventData data)
		{
			if (AllianceAddMember != null)
			{
				AllianceAddMember(new AllianceMemberEventData(data.GetArray("mmb")));
			}
		}

		void AllianceMemberUpdateHandler(SocketEventData data)
		{
			if(AllianceMemberUpdate!=null)
			{
				AllianceMemberUpdate(new AllianceMemberEventData(data.GetArray("mmb")));
			}
		}


		void WallMessageAdd(SocketEventData data)
		{
			// Add and remove arrive under separate names but share one event, distinguished by
			// UpdateTypes.Add or UpdateTypes.Remove.
			if(WallMessageChanged!=null)
				WallMessageChanged(UpdateTypes.Add, new AllianceWallMessageEventData(data));
		}

		void WallMessageRemove(SocketEventData data)
		{
			if(WallMessageChanged!=null)
				WallMessageChanged(UpdateTypes.Remove, new AllianceWallMessageEventData(data));
		}


		void RequestAddHandler(SocketEventData data)
		{
			// Added and updated requests use the short request wrapper, while removals and full
			// lists use AllianceRequestEventData.
			if(Requests!=null)
				Requests(UpdateTypes.Add, new AllianceShortRequestEventData(data));
		}

		void RequestsRemoveHandler(SocketEventData data)
		{
			// Removal wraps the whole message, so AllianceRequestEventData works out which
			// requests were removed.
			if(RequestsRemove!=null)
				RequestsRemove(new AllianceRequestEventData(data));
		}

		void RequestsByRemoveHandler(SocketEventData data)
		{
			if(RequestsByRemove!=null)
				RequestsByRemove(new AllianceRequestEventData(data));
		}

		void RequestUpdateHandler(SocketEventData data)
		{
			if(Requests!=null)
				Requests(UpdateTypes.Update, new AllianceShortRequestEventData(data));
		}


		void AllianceRequestsHandler(SocketEventData data)
		{
			// Raised for the alliance-side list; UserRequestsHandler raises the same event for the
			// user-side list.
			if(RequestsInfo!=null)
				RequestsInfo(new AllianceRequestEventData(data));
		}

		void UserRequestsHandler(SocketEventData data)
		{
			if(RequestsInfo!=null)
				RequestsInfo(new AllianceRequestEventData(data));
		}

		void AllianceStatisticsHandler(SocketEventData data)
		{
			if (Statistics != null)
			{
				// Statistics are built from the payload root, not from a named child node.
				Statistics(new AllianceStatisticsData(data.Data));
			}
		}

		void BattleMailAddHandler(SocketEventData data)
		{
			if (BattleMailAdd != null)
			{
				// Added and opened battle mail both use AllianceBattleMailAddEventData; only the
				// raised event differs.
				BattleMailAdd(new AllianceBattleMailAddEventData(data));
			}
		}

		void BattleMailOpenHandler(SocketEventData data)
		{
			if (BattleMailOpen != null)
			{
				BattleMailOpen (new AllianceBattleMailAddEventData(data));
			}
		}

		void BattleMailRemoveHandler(SocketEventData data)
		{
			if (BattleMailRemove != null)
			{
				BattleMailRemove(new AllianceBattleMailRemoveEventData (data));
			}
		}

		void RemoveUserFromAllianceHandler(SocketEventData data)
		{
			if (AllianceRemoveUser != null)
			{
				// No payload is read. The message tells subscribers that a member removal
				// happened, not which member.
				AllianceRemoveUser ();
			}
		}

		void AllianceMailBattleQuantityHandler(SocketEventData data)
		{
			if (AllianceMailBattleQuantity != null)
			{
				// The battle-mail count is read from "cnt", not the "c" key used by the other
				// counters.
				AllianceMailBattleQuantity (data.Data ["cnt"].AsInt);
			}
		}

		void AllianceMemberRemovedHandler(SocketEventData data)
		{
			if (AllianceMemberRemoved != null)
			{
				// The removed member is read from "usr" into UserData. In contrast,
				// RemoveUserFromAllianceHandler passes nothing.
				AllianceMemberRemoved(new UserData (data.Data["usr"]));
			}
		}


		void AllianceHelpReqAdd(SocketEventData data)
		{
			if (AllianceHelpAdd != null)
			{
				// Alliance help additions and updates read the "hur" node; the current user's
				// additions read "hrq". Each carries ReceiveTime so the wrapper knows when the
				// message arrived.
				AllianceHelpAdd(new AllianceHelpRequestEventData(data.Data["hur"], data.ReceiveTime));
			}
		}

		void CurrentUserHelpReqAdd(SocketEventData data)
		{
			if (CurrentUserHelpAdd != null)
			{
				CurrentUserHelpAdd(new AllianceHelpRequestEventData(data.Data["hrq"], data.ReceiveTime));
			}
		}

		void CurrentUserHelpReqUpdate(SocketEventData data)
		{
			if (CurrentUserHelpUpdate != null)
			{
				// Update and delete for the current user's help request both wrap the whole
				// payload as one AllianceHelpRequestData, not as a list wrapper.
				CurrentUserHelpUpdate(new AllianceHelpRequestData(data.Data, data.ReceiveTime));
			}
		}

		void AllianceHelpReqDel(SocketEventData data)
		{
			if (AllianceHelpDel != null)
			{
				// Deletion builds the list wrapper from the "ids" node rather than from "hur". The
				// same type therefore has to be constructible from an id list.
				AllianceHelpDel(new AllianceHelpRequestEventData(data.Data["ids"], data.ReceiveTime));
			}
		}

		void AllianceHelpReqUpd(SocketEventData data)
		{
			if (AllianceHelpUpd != null)
			{
				AllianceHelpUpd(new AllianceHelpRequestEventData(data.Data["hur"], data.ReceiveTime));
			}
		}

		void CurrentUserHelpReqDel(SocketEventData data)
		{
			if (CurrentUserHelpDel != null)
			{
				CurrentUserHelpDel(new AllianceHelpRequestData(data.Data, data.ReceiveTime));
			}
		}

		void HelpPointsUpdateHandler(SocketEventData data)
		{
			if (AllianceHelpPointsUpd != null)
			{
				// Help points are built from the payload root together with the receive time.
				AllianceHelpPointsUpd(new AllianceHelpPointsData(data.Data, data.ReceiveTime));
			}
		}

		// Bargain
		public void AllianceShopHistory(int startIndex, int count)
		{
			// Paged request: "f" is the start index and "c" the count. For example,
			// AllianceShopHistory(20, 10) sends f = 20 and c = 10.
			SendAndWait(RequestBuilder.Build(ALLIANCE_SHOP_HISTORY).
				AddParam("f", startIndex).
				AddParam("c", count));
		}

		public void AllianceItemOrder(int itemId, int count)
		{
			// Ordering and buying send the same "iid" and "c" parameters; only the action name
			// differs.
			SendAndWait(RequestBuilder.Build(ALLIANCE_ITEM_ORDER).
				AddParam("iid", itemId).
				AddParam("c", count));
		}

		public void AllianceItemBuy(int itemId, int count)
		{
			SendAndWait(RequestBuilder.Build(ALLIANCE_ITEM_BUY).
				AddParam("iid", itemId).
				AddParam("c", count));
		}

		public void AlliancesList(int from, int count, string language = "", AllianceStatusType statusType = 0)
		{
			// The default language and status are still sent. With the defaults, "s" goes out as 0
			// because the enum is cast to int.
			SendAndWait(RequestBuilder.Build(ARQ_GET_LIST).AddParam("f", from).AddParam("c", count).AddParam("l", language)
					.AddParam("s", (int)statusType) );
		}

		public void SearchAlliances(string searchString)
		{
			SendAndWait(RequestBuilder.Build(ARQ_SEARCH_LIST).AddParam("m", searchString));
		}

		public void CheckName(string name)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHECK_NAME).AddParam("n", name));
		}

		public void CheckTag(string tag)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHECK_TAG).AddParam("t", tag));
		}

		public void CreateAlliance(string name, string tag, string crest, string description, string locale)
		{
			// The crest travels under "g", the same key ChangeGerb uses when changing it later.
			SendAndWait(RequestBuilder.Build(ARQ_CREATE).AddParam("n", name).AddParam("t", tag).AddParam("g", crest).AddParam("d", description).AddParam("l", locale));
		}

		public void DeleteAlliance(string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_REMOVE).AddParam("m", message));
		}

		public void GetAllianceInfo(int allianceId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_GET_INFO).AddParam("aid", allianceId));
		}

		public void ChangeStatus(AllianceStatusType status)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_STATUS).AddParam("sid", (int)status));
		}

		public void GetAllianceRequests()
		{
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_REQUESTS));
		}

		/// <summary>
		/// One list serves every control that asks while it is on its way.
		/// </summary>
		public void GetUserRequests()
		{
			SendAndWait(RequestBuilder.Build(ARQ_USER_REQUESTS).SetSingleInstance(true));
		}

		public void SendRequestToAlliance(int allianceId, string message)
		{
			// This request and RequestValorPoints are the only ones that go through Send; every
			// other method in this class uses SendAndWait.
			Send(RequestBuilder.Build(ARQ_SEND_REQUEST).AddParam("m", message).AddParam("aid", allianceId));
		}

		public void CancelRequestToAlliance(string messageKey)
		{
			// The request is identified by its message key "mkk". Accept, decline, confirm and
			// cancel all address requests the same way.
			SendAndWait(RequestBuilder.Build(ARQ_CANCEL_REQUEST).AddParam("mkk", messageKey));
		}

		public void AcceptMemberRequest(string messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_ACCEPT_USER_REQUEST).AddParam("mkk", messageKey));
		}

		public void DeclineMemberRequest(string messageKey, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_DECLINE_USER_REQUEST).AddParam("mkk", messageKey).AddParam("m", message));
		}

		public void LeaveAlliance()
		{
			SendAndWait(RequestBuilder.Build(ARQ_LEAVE_ALLIANCE));
		}

		public void SendRequestToUser(int userId, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_SEND_REQUEST_TO_USER).AddParam("uid", userId).AddParam("m", message));
		}

		public void CancelRequestToUser(string messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CANCEL_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		public void ConfirmRequestToUser(string messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CONFIRM_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		public void DeclineRequestToUser(string messageKey)
		{
			SendAndWait(RequestBuilder.Build(ARQ_DECLINE_REQUEST_TO_USER).AddParam("mkk", messageKey));
		}

		public void WallList(int allianceId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_WALL_LIST).AddParam("aid", allianceId));
		}

		public void WallAddMessage(int allianceId, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_WALL_ADD).AddParam("aid", allianceId).AddParam("m", message));
		}

		public void WallRemoveMessage(int allianceId ,List<string> messageKey)
		{
			// The key list is converted by the base class's GetKeysArray before being sent as
			// "mkk". HelpRequestComplete passes its keys the same way under "k".
			SendAndWait(RequestBuilder.Build(ARQ_WALL_REMOVE).AddParam("mkk", GetKeysArray(messageKey)).AddParam("aid", allianceId));
		}

		public void ChangeUserRole(int userId, AllianceMemberRoleType role)
		{
			// The role goes over the wire as its integer enum value under "rid".
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_ROLE).AddParam("uid", userId).AddParam("rid", (int)role));
		}

		public void ChangeLeader(int userId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_LEADER).AddParam("uid", userId));
		}

		public void SendAllianceMessage(string title, string message)
		{
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_MESSAGE).AddParam("t", title).AddParam("m", message));
		}

		public void ChangeNameAndTag(string name, string tag, bool money = true)
		{
			// The bool flag becomes 1 or 0 under "m". ChangeNameAndTag("Name", "TAG") sends m = 1,
			// and passing false sends m = 0.
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_NAME_AND_TAG).AddParam("n", name).AddParam("t", tag).AddParam("m", money ? 1 : 0));
		}

		public void ChangeDescription(string desc)
		{
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_DESCRIPTION).AddParam("d", desc));
		}

		public void ChangeGerb(string gerb, bool money = true)
		{
			// Uses the same 1/0 encoding of the flag under "m" as ChangeNameAndTag.
			SendAndWait(RequestBuilder.Build(ARQ_CHANGE_GERB).AddParam("g", gerb).AddParam("m", money ? 1 : 0));
		}

		public void ReadBattleMail(int from, int count)
		{
			// Full and short battle-mail reads use identical paging parameters and differ only in
			// the action name.
			SendAndWait(RequestBuilder.Build(ARQ_READ_BATTLE_MAIL).AddParam("f", from).AddParam("c", count));
		}

		public void ReadShortBattleMail(int from, int count)
		{
			SendAndWait(RequestBuilder.Build(ARQ_READ_BATTLE_MAIL_SHORT).AddParam("f", from).AddParam("c", count));
		}

		public void LoadBatleMail(string mid)
		{
			SendAndWait(RequestBuilder.Build(ARQ_READ_ONE_BATTLE_MAIL).AddParam("mid", mid));
		}

		public void RemoveBattleMail(string key)
		{
			// The action name is written inline here instead of coming from the constant table, so
			// searching the constants will not find it.
			SendAndWait(RequestBuilder.Build("act.brm").AddParam("mkk", key));
		}

		public void ChangeBattleMailsSubscription(bool value)
		{
			// The subscription flag is sent as 1 or 0 under "scr".
			SendAndWait(RequestBuilder.Build(ARQ_BATTLE_MAIL_SUBSCRIPTION).AddParam("scr", value ? 1 : 0));
		}

		public void RemoveUserFromAlliance(string message, int userId)
		{
			SendAndWait(RequestBuilder.Build(ARQ_REMOVE_USER_FROM_ALLIANCE).AddParam("m", message).AddParam("uid", userId));
		}

		public void RequestAllianceStatistics(int allianceId)
		{
            SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_STATISTICS).AddParam("aid", allianceId));
		}

		public void RequestAllianceMailBattleQuantity()
		{
			SendAndWait(RequestBuilder.Build(ARQ_ALLIANCE_MAIL_BATTLE_QUANTITY));
		}

		public void RequestResearchHelp(string exploreKey)
		{
			// Sets SingleInstance through the property, which is the same flag GetUserRequests
			// sets with SetSingleInstance. The flag is set by the three help creators,
			// HelpRequestComplete, SetDignity and RequestWonderState; no other request sets it.
			RequestBuilder rquest = RequestBuilder.Build(CREATE_RESEARCH_HELP_REQUEST).AddParam("ekk", exploreKey); 
			rquest.SingleInstance = true;
			SendAndWait(rquest);
		}

		public void RequestConstructHelp(int cityId, string constructKey)
		{
			RequestBuilder rquest = RequestBuilder.Build(CREATE_CONSTRUCT_HELP_REQUEST).AddParam("cid", cityId).AddParam("ckk", constructKey);
			rquest.SingleInstance = true;
			SendAndWait(rquest);
		}

		public void RequestUnitImproveHelp(string key)
		{
			RequestBuilder rquest = RequestBuilder.Build(CREATE_UNIT_IMPROVE_HELP_REQUEST).AddParam("ikk", key);
			rquest.SingleInstance = true;
			SendAndWait(rquest);
		}

		public void HelpRequestComplete(List<string> keys)
		{
			// All keys go in a single request, so several help requests are completed in one round
			// trip.
			RequestBuilder rquest = RequestBuilder.Build(HELP_REQUEST_COMPLETE).AddParam("k", GetKeysArray(keys));
			rquest.SingleInstance = true;
			SendAndWait(rquest);
		}

		public void RequestAllDignities(int kingdomId)
		{
			// The dignity list is scoped by kingdom id. RequestUnusedDignities sends no parameters
			// at all.
			RequestBuilder request = RequestBuilder.Build(LIST_ALL_DIGNITIES).AddParam("kid" , kingdomId);
			SendAndWait(request);
		}

		public void RequestUnusedDignities()
		{
			RequestBuilder request = RequestBuilder.Build(LIST_UNUSED_DIGNITIES);
			SendAndWait(request);
		}
        
		public void SetDignity(int userId, DignityId dignityId)
		{
			RequestBuilder request = RequestBuilder.Build(SET_DIGNITY).AddParam("uid" , userId).AddParam("did" , (int)dignityId);
			// The dignity goes over the wire as its integer enum value under "did", alongside the
			// target user under "uid".
			request.SingleInstance = true;
			SendAndWait(request);
		}

		public void RequestWonderState(int kingdomId)
			{
				RequestBuilder request = RequestBuilder.Build(GET_WONDER_STATE).AddParam("kid" , kingdomId);
				// Flagged SingleInstance like the help requests.
				request.SingleInstance = true;
				SendAndWait(request);
			}

		public void RequestWonderDefenders()
		{
			// Sends kingdom, x and y as 0.
			RequestWonderDefenders(0, 0, 0);
		}

		public void RequestWonderDefenders(Point pt)
		{
			// Reorders the Point to kingdom first. For a Point with X = 5, Y = 7, Z = 2, this
			// sends kid = 2, x = 5, y = 7.
			RequestWonderDefenders(pt.Z, pt.X, pt.Y);
		}

		public void RequestWonderDefenders(int kingdomId, int x, int y)
		{
			SendAndWait(RequestBuilder.Build(REQUEST_WONDER_DEFENDERS)
				.AddParam("kid" , kingdomId)
				.AddParam("x" , x)
				.AddParam("y" , y));
		}

		/// <summary>
		/// Callers get a compiler warning, not an error. The literal 0 converts implicitly to
		/// LocationType, so this overload sends rid with kid, x, y and lid all 0.
		/// </summary>
		[Obsolete("old function for backward compatibility")]
		public void RemoveWonderDefender (string reinforceId )
		{
			RemoveWonderDefender(reinforceId, 0, 0, 0, 0);
		}

		public void RemoveWonderDefender (string reinforceId, Point pt, LocationType locationType)
		{
			RemoveWonderDefender(reinforceId, pt.Z, pt.X, pt.Y, locationType);
		}

		public void RemoveWonderDefender ( string reinforceId, int kingdomId, int x, int y, LocationType locationType)
		{
			// Here "rid" is a reinforcement id string, whereas WonderUpdateHandler reads "rid" as
			// an int reason code. The meaning of a key depends on the action.
			SendAndWait(RequestBuilder.Build(REMOVE_WONDER_DEFENDER)
				.AddParam("rid", reinforceId)
				.AddParam("kid" , kingdomId)
				.AddParam("x" , x)
				.AddParam("y" , y)
				.AddParam("lid" , (int)locationType));
		}

		[Obsolete("old function for backward compatibility")]
		public void RemoveOtherWonderDefender (string reinforceId )
		{
			RemoveOtherWonderDefender(reinforceId, 0, 0, 0, 0);
		}
		
		public void RemoveOtherWonderDefender (string reinforceId, Point pt, LocationType locationType)
		{
			RemoveOtherWonderDefender (reinforceId, pt.Z, pt.X, pt.Y, locationType);
		}

		public void RemoveOtherWonderDefender ( string reinforceId, int kingdomId, int x, int y, LocationType locationType)
		{
			// Sends exactly the same parameters as RemoveWonderDefender; only the action name
			// differs.
			SendAndWait(RequestBuilder.Build(REMOVE_OTHER_WONDER_DEFENDER)
				.AddParam("rid", reinforceId)
				.AddParam("kid" , kingdomId)
				.AddParam("x" , x)
				.AddParam("y" , y)
				.AddParam("lid" , (int)locationType));
		}

		public void AddAllianceRule(int position, string title, string text)
		{
			// The position is sent as given.
			SendAndWait(RequestBuilder.Build(ADD_ALLIANCE_RULE)
				.AddParam("pos", position)
				.AddParam("ttl", title )
				.AddParam("txt", text) );
		}

		public void RemoveAllianceRule(string ruleId)
		{
			SendAndWait(RequestBuilder.Build(REMOVE_ALLIANCE_RULE)
				.AddParam("id", ruleId ) );
		}

		public void GetAllianceRules()
		{
			SendAndWait(RequestBuilder.Build(GET_ALLIANCE_RULES));
		}

		public void SortAllianceRule(IEnumerable<KeyValuePair<string, int>> pairs)
		{
			// Builds two parallel arrays so that index i of "ids" pairs with index i of "pos". For
			// example, pairs ("a",0),("b",1) send ids ["a","b"] and pos [0,1]. An empty sequence
			// sends two empty arrays.
			SimpleJson.JSONArray ids = new SimpleJson.JSONArray();
			SimpleJson.JSONArray positions = new SimpleJson.JSONArray();
			foreach(var p in pairs)
			{
				// The sequence is enumerated only once, so a lazily generated pairs argument is
				// evaluated a single time.
				ids.Add( p.Key );
				positions.Add( p.Value );
			}

			SendAndWait(RequestBuilder.Build(SORT_ALLIANCE_RULES)
				.AddParam("ids", ids )
				.AddParam("pos", positions ) );
		}

		public void UpdateAllianceRule(string id, int position, string title, string text)
		{
			// Carries the same fields as AddAllianceRule plus the rule id, so an update can move a
			// rule and rewrite it in one call.
			SendAndWait(RequestBuilder.Build(UPDATE_ALLIANCE_RULE)
				.AddParam("id", id )
				.AddParam("pos", position)
				.AddParam("ttl", title )
				.AddParam("txt", text) );
		}		

		void AllianceGiftsListHandler(SocketEventData data)
		{
            if (AllianceGiftsList != null)
            {
                // The gift list wrapper receives the whole SocketEventData, while a single added
                // gift is built from the payload root and receive time.
                AllianceGiftsList(new AllianceGiftEventData(data));
            }
		}

		void AllianceGiftAddHandler(SocketEventData data)
		{
			if (AllianceGiftAdd != null)
			{
				// Unlike the list, a single added gift is built from the payload root plus
				// ReceiveTime.
				AllianceGiftAdd(new AllianceGiftData(data.Data, data.ReceiveTime));
			}
		}

		void AllianceGiftRemoveHandler(SocketEventData data)
		{
			if (AllianceGiftRemove != null)
			{
				// A removed gift is identified only by the int under "presentId", which is what
				// subscribers receive.
				AllianceGiftRemove(data.Data["presentId"].AsInt);
			}
		}

		void AllianceRuleAddedHandler(SocketEventData data)
		{
			if (AllianceRuleAdded != null)
            {
                AllianceRuleAdded(new AllianceRuleData(data.Data));
            }
		}

		void AllianceRuleRemovedHandler(SocketEventData data)
		{
			if (AllianceRuleRemoved != null)
			{
				// The "id" node is handed over where a string is expected, so this depends on the
				// node type converting implicitly to string.
				AllianceRuleRemoved(data.Data["id"] );
			}
		}

		void AllianceRulesHandler(SocketEventData data)
		{
			if (AllianceRules != null)
			{
				AllianceRules(new AllianceRulesData(data.Data));
			}
		}

		void AllianceRuleUpdatedHandler(SocketEventData data)
		{
			if (AllianceRuleUpdated != null)
			{
				AllianceRuleUpdated(new AllianceRuleData(data.Data));
			}
		}

		void AllianceRulesChangedHandler(SocketEventData data)
		{
			if (AllianceRulesChanged != null)
			{
				// Carries nothing. A subscriber that needs the new rules has to fetch them with
				// another call, such as GetAllianceRules.
				AllianceRulesChanged ();
			}
		}

		// Valor points
		public void RequestValorPoints()
		{
			// Goes through Send rather than SendAndWait and takes no parameters.
			Send (RequestBuilder.Build (REQUEST_VALOR_POINTS));
		}
	}
}
