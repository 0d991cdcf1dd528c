// Stands in for the game server: the clans of the state file (list, search, founding, joining and requests,
// members and roles, leaving and expelling, leadership), their wall, rules and message to all, the clansmen's help
// requests and the clan store, following the client's AlliancePlugin. A player is a clan's member while the clan id
// stands in the profile's aln (with the member's role as rid); the clans and what requests change are kept for the run.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// AllianceMemberRoleType, AllianceStatusType, MessageType and HelpType of the server API.
		private const int RoleLeader = 1;
		private const int RoleRang4 = 2;
		private const int RoleRang1 = 5;
		private const int StatusOpened = 1;
		private const int MessageAllianceApply = 10;
		private const int MessageAllianceInvite = 23;
		private const int HelpConstruct = 1;
		private const int HelpExplore = 2;
		private const int HelpUnitImprove = 7;
		private const int MailGroupSystem = 3;
		private const int MailTypeSystem = 1;

		private void AddAllianceHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.all"] = ListAlliances;
			handlers["act.als"] = SearchAlliances;
			handlers["act.acn"] = (session, request) => CheckFree (session, request, "n");
			handlers["act.act"] = (session, request) => CheckFree (session, request, "t");
			handlers["act.acr"] = CreateAlliance;
			handlers["act.arm"] = DeleteAlliance;
			handlers["act.ain"] = AllianceInfo;
			handlers["act.ast"] = AllianceStatistics;
			handlers["act.asr"] = ApplyToAlliance;
			handlers["act.ran"] = CancelRequest;
			handlers["act.rbc"] = CancelRequest;
			handlers["act.arc"] = AcceptRequest;
			handlers["act.rac"] = AcceptRequest;
			handlers["act.ard"] = CancelRequest;
			handlers["act.aru"] = InviteUser;
			handlers["act.arn"] = CancelRequest;
			handlers["act.rta"] = (session, request) => {
				SendRequests (session, "rqu.add", false);
				Ack (session, "act.rta");
			};
			handlers["act.rba"] = (session, request) => {
				SendRequests (session, "rqa.add", true);
				Ack (session, "act.rba");
			};
			handlers["act.alv"] = LeaveAlliance;
			handlers["act.afa"] = ExpelMember;
			handlers["act.ars"] = ChangeRole;
			handlers["act.ald"] = ChangeLeader;
			handlers["act.acs"] = (session, request) => ChangeAlliance (session, request, "sid", "s");
			handlers["act.ads"] = (session, request) => ChangeAlliance (session, request, "d", "d");
			handlers["act.agb"] = (session, request) => {
				// The new crest costs the crest item (the state's allianceCrestItem), or its price in gold.
				if (MyAlliance () != null && PayForItem (session, request, Int (_state["allianceCrestItem"]))) {
					ChangeAlliance (session, request, "g", "g");
				}
			};
			handlers["act.ara"] = RenameAlliance;
			handlers["act.wll"] = WallList;
			handlers["act.wad"] = WallAdd;
			handlers["act.wrm"] = WallRemove;
			handlers["act.arl"] = RuleList;
			handlers["act.ari"] = RuleAdd;
			handlers["act.arp"] = RuleUpdate;
			handlers["act.are"] = RuleRemove;
			handlers["act.aro"] = RuleSort;
			handlers["act.alm"] = MessageToAll;
			handlers["act.hrc"] = (session, request) => AskHelp (session, request, HelpConstruct, "ckk");
			handlers["act.hre"] = (session, request) => AskHelp (session, request, HelpExplore, "ekk");
			handlers["act.hui"] = (session, request) => AskHelp (session, request, HelpUnitImprove, "ikk");
			handlers["act.hrh"] = GiveHelp;
			handlers["act.bis"] = BuyFromStore;
			handlers["act.bic"] = OrderToStore;
			AddAllianceCityHandlers (handlers);
		}

		/// <summary>At login: the player's clan, its members, help requests and store, the valour points and the walls of the clans' cities.</summary>
		private void SendAlliance (Session session)
		{
			session.Send (new JsonObject { ["e"] = "aln.vpn", ["vpn"] = Long (_state["valourPoints"]) });
			session.Send (AllianceCityWalls (_state["alliances"].AsArray ()));
			JsonObject alliance = MyAlliance ();
			if (alliance != null) {
				SendMembership (session, alliance);
			}
		}

		private void SendMembership (Session session, JsonObject alliance)
		{
			// The members first: the player's rank among them is in place when the clan's screen builds on aln.add.
			session.Send (Event ("mmb.add", "mmb", Members (alliance).ToArray ()));
			session.Send (new JsonObject { ["e"] = "aln.add", ["aln"] = AllianceEntry (alliance) });
			var helps = new List<JsonNode> ();
			foreach (JsonNode help in alliance["helps"].AsArray ()) {
				if (Int (help["uid"]) != Int (_state["user"]["uid"]) && !HasHelped (help)) {
					// With the clansman who asks (usr).
					JsonObject entry = help.DeepClone ().AsObject ();
					entry["usr"] = Profile (Int (help["uid"]))?.DeepClone ();
					helps.Add (entry);
				}
			}

			session.Send (Event ("hur.add", "hur", helps.ToArray ()));
			session.Send (Event ("sit.upd", "itm", ToArray (alliance["store"].AsArray ())));
			SendAllianceCity (session, alliance);
		}

		#region Clans

		private JsonObject Alliance (int allianceId)
		{
			return allianceId == 0 ? null : Find (_state["alliances"].AsArray (), "aid", JsonValue.Create (allianceId));
		}

		private JsonObject MyAlliance ()
		{
			return Alliance (Int (_state["user"]["aln"]?["aid"]));
		}

		private IEnumerable<JsonObject> Profiles ()
		{
			yield return _state["user"].AsObject ();
			foreach (JsonNode player in _state["players"].AsArray ()) {
				yield return player["usr"].AsObject ();
			}
		}

		/// <summary>The members as mmb entries: {usr, rid}.</summary>
		private List<JsonNode> Members (JsonObject alliance)
		{
			var members = new List<JsonNode> ();
			foreach (JsonObject profile in Profiles ()) {
				if (Int (profile["aln"]?["aid"]) == Int (alliance["aid"])) {
					members.Add (new JsonObject { ["usr"] = profile.DeepClone (), ["rid"] = Int (profile["aln"]["rid"]) });
				}
			}

			return members;
		}

		/// <summary>The clan as the client reads it: its fields, leader, member count and power.</summary>
		private JsonObject AllianceEntry (JsonObject alliance, bool withMembers = false)
		{
			var entry = new JsonObject ();
			foreach (string field in new[] { "aid", "n", "t", "g", "d", "l", "s", "mm" }) {
				entry[field] = alliance[field]?.DeepClone ();
			}

			List<JsonNode> members = Members (alliance);
			double power = 0;
			foreach (JsonNode member in members) {
				power += Number (member["usr"]["pwr"]);
				if (Int (member["rid"]) == RoleLeader) {
					entry["ldr"] = member["usr"].DeepClone ();
				}
			}

			entry["mc"] = members.Count;
			entry["pwr"] = power;
			if (withMembers) {
				entry["mmb"] = new JsonArray (members.ConvertAll (member => member.DeepClone ()).ToArray ());
			}

			return entry;
		}

		private static JsonNode[] ToArray (JsonArray list)
		{
			var result = new List<JsonNode> ();
			foreach (JsonNode node in list) {
				result.Add (node);
			}

			return result.ToArray ();
		}

		private static bool Matches (JsonObject alliance, string text)
		{
			return Text (alliance["n"]).Contains (text, StringComparison.OrdinalIgnoreCase) || Text (alliance["t"]).Contains (text, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>aln.lst {c: the clans matching the language and status, aln: the page from f, c long}.</summary>
		private void ListAlliances (Session session, JsonObject request)
		{
			string language = Text (request["l"]);
			int status = Int (request["s"]);
			var matching = new List<JsonNode> ();
			foreach (JsonNode alliance in _state["alliances"].AsArray ()) {
				if ((language.Length == 0 || Text (alliance["l"]) == language) && (status == 0 || Int (alliance["s"]) == status)) {
					matching.Add (AllianceEntry (alliance.AsObject ()));
				}
			}

			int from = Math.Clamp (Int (request["f"]), 0, matching.Count);
			int count = Math.Clamp (Int (request["c"]), 0, matching.Count - from);
			session.Send (new JsonObject { ["e"] = "aln.lst", ["c"] = matching.Count, ["aln"] = new JsonArray (matching.GetRange (from, count).ToArray ()) });
			Ack (session, "act.all");
		}

		/// <summary>aln.lst with the clans whose name or tag holds the text.</summary>
		private void SearchAlliances (Session session, JsonObject request)
		{
			string text = Text (request["m"]).Trim ();
			var found = new List<JsonNode> ();
			foreach (JsonNode alliance in _state["alliances"].AsArray ()) {
				if (text.Length > 0 && Matches (alliance.AsObject (), text)) {
					found.Add (AllianceEntry (alliance.AsObject ()));
				}
			}

			session.Send (new JsonObject { ["e"] = "aln.lst", ["c"] = found.Count, ["aln"] = new JsonArray (found.ToArray ()) });
			Ack (session, "act.als");
		}

		/// <summary>The check comes back under its own name: c is true when no clan holds the name (n) or tag (t).</summary>
		private void CheckFree (Session session, JsonObject request, string field)
		{
			session.Send (new JsonObject { ["e"] = Text (request["e"]), ["c"] = IsFree (field, Text (request[field])) });
		}

		private bool IsFree (string field, string value)
		{
			if (string.IsNullOrWhiteSpace (value)) {
				return false;
			}

			foreach (JsonNode alliance in _state["alliances"].AsArray ()) {
				if (string.Equals (Text (alliance[field]), value.Trim (), StringComparison.OrdinalIgnoreCase)) {
					return false;
				}
			}

			return true;
		}

		/// <summary>Founds a clan with the player as its leader; a name or tag that is empty or taken is refused.</summary>
		private void CreateAlliance (Session session, JsonObject request)
		{
			if (MyAlliance () != null || !IsFree ("n", Text (request["n"])) || !IsFree ("t", Text (request["t"]))) {
				Error (session, ErrorParameters);
				return;
			}

			int allianceId = 1;
			foreach (JsonNode other in _state["alliances"].AsArray ()) {
				allianceId = Math.Max (allianceId, Int (other["aid"]) + 1);
			}

			var alliance = new JsonObject {
				["aid"] = allianceId, ["n"] = Text (request["n"]).Trim (), ["t"] = Text (request["t"]).Trim (), ["g"] = Text (request["g"]),
				["d"] = Text (request["d"]), ["l"] = Text (request["l"]), ["s"] = StatusOpened, ["mm"] = Int (_state["allianceMaxMembers"]),
				["wall"] = new JsonArray (), ["rules"] = new JsonArray (), ["store"] = new JsonArray (), ["requests"] = new JsonArray (), ["helps"] = new JsonArray ()
			};
			_state["alliances"].AsArray ().Add (alliance);
			Join (session, alliance, RoleLeader);
			Ack (session, "act.acr");
		}

		/// <summary>The player joins with the role: the profile takes the clan, and the player's requests end.</summary>
		private void Join (Session session, JsonObject alliance, int role)
		{
			_state["user"]["aln"] = new JsonObject { ["aid"] = Int (alliance["aid"]), ["n"] = Text (alliance["n"]), ["t"] = Text (alliance["t"]), ["rid"] = role };
			int userId = Int (_state["user"]["uid"]);
			foreach (JsonNode other in _state["alliances"].AsArray ()) {
				foreach (JsonNode own in ToArray (other["requests"].AsArray ())) {
					if (Int (own["uid"]) == userId) {
						other["requests"].AsArray ().Remove (own);
					}
				}
			}

			SendMembership (session, alliance);
			SendAssaultCount (session);
		}

		/// <summary>The player's clan ends for the player: aln.rmv, and a clan left with no members is gone.</summary>
		private void Quit (Session session, JsonObject alliance)
		{
			_state["user"]["aln"] = new JsonObject { ["aid"] = 0 };
			if (alliance["city"] != null) {
				session.Send (new JsonObject { ["e"] = "aci.del", ["ad"] = false });
			}

			if (Members (alliance).Count == 0) {
				_state["alliances"].AsArray ().Remove (alliance);
				LoseWonders (session, alliance);
			}

			session.Send (new JsonObject { ["e"] = "aln.rmv" });
			SendAssaultCount (session);
		}

		private void DeleteAlliance (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			if (alliance == null || Int (_state["user"]["aln"]["rid"]) != RoleLeader) {
				Error (session, ErrorParameters);
				return;
			}

			foreach (JsonObject profile in Profiles ()) {
				if (Int (profile["aln"]?["aid"]) == Int (alliance["aid"])) {
					profile["aln"] = new JsonObject { ["aid"] = 0 };
				}
			}

			Quit (session, alliance);
			Ack (session, "act.arm");
		}

		/// <summary>A leader hands the clan on before leaving, unless no one else is in it.</summary>
		private void LeaveAlliance (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			if (alliance == null || (Int (_state["user"]["aln"]["rid"]) == RoleLeader && Members (alliance).Count > 1)) {
				Error (session, ErrorParameters);
				return;
			}

			Quit (session, alliance);
			Ack (session, "act.alv");
		}

		private void AllianceInfo (Session session, JsonObject request)
		{
			JsonObject alliance = Alliance (Int (request["aid"]));
			if (alliance == null) {
				Error (session, ErrorParameters);
				return;
			}

			session.Send (new JsonObject { ["e"] = "aln.inf", ["aln"] = AllianceEntry (alliance, true) });
			Ack (session, "act.ain");
		}

		private void AllianceStatistics (Session session, JsonObject request)
		{
			JsonObject alliance = Alliance (Int (request["aid"]));
			if (alliance == null) {
				Error (session, ErrorParameters);
				return;
			}

			// The clan's entry with its counters (the state's "stt" of the clan: {sid, c}).
			JsonObject entry = AllianceEntry (alliance);
			entry["e"] = "aln.sts";
			entry["stt"] = (alliance["stt"] ?? new JsonArray ()).DeepClone ();
			session.Send (entry);
			Ack (session, "act.ast");
		}

		#endregion

		#region Requests

		/// <summary>An open clan takes the player at once; any other gets the player's request (ral.add).</summary>
		private void ApplyToAlliance (Session session, JsonObject request)
		{
			JsonObject alliance = Alliance (Int (request["aid"]));
			if (alliance == null || MyAlliance () != null) {
				Error (session, ErrorParameters);
				return;
			}

			if (Int (alliance["s"]) == StatusOpened) {
				Join (session, alliance, RoleRang1);
			} else {
				alliance["requests"].AsArray ().Add (new JsonObject {
					["rkk"] = "r" + NextKey (), ["tid"] = MessageAllianceApply, ["uid"] = Int (_state["user"]["uid"]), ["m"] = Text (request["m"])
				});
				SendShortRequests (session, "ral.add");
			}

			Ack (session, "act.asr");
		}

		/// <summary>The clan invites a player who is in no clan.</summary>
		private void InviteUser (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			JsonObject profile = Profile (Int (request["uid"]));
			if (alliance == null || profile == null || Int (profile["aln"]?["aid"]) != 0) {
				Error (session, ErrorParameters);
				return;
			}

			alliance["requests"].AsArray ().Add (new JsonObject {
				["rkk"] = "r" + NextKey (), ["tid"] = MessageAllianceInvite, ["uid"] = Int (request["uid"]), ["m"] = Text (request["m"])
			});
			SendRequests (session, "rqa.add", true);
			Ack (session, "act.aru");
		}

		private (JsonObject Alliance, JsonObject Request) FindRequest (JsonNode key)
		{
			foreach (JsonNode alliance in _state["alliances"].AsArray ()) {
				JsonObject found = Find (alliance["requests"].AsArray (), "rkk", key);
				if (found != null) {
					return (alliance.AsObject (), found);
				}
			}

			return (null, null);
		}

		/// <summary>Withdraws or declines a request (rta.rmv to its player, rba.rmv to its clan).</summary>
		private void CancelRequest (Session session, JsonObject request)
		{
			(JsonObject alliance, JsonObject found) = FindRequest (request["mkk"]);
			if (found == null) {
				Error (session, ErrorParameters);
				return;
			}

			alliance["requests"].AsArray ().Remove (found);
			JsonObject entry = RequestEntry (alliance, found);
			bool mine = Int (found["uid"]) == Int (_state["user"]["uid"]);
			session.Send (Event (mine ? "rta.rmv" : "rba.rmv", "rqs", entry));
			SendShortRequests (session, "ral.upd");
			Ack (session, Text (request["e"]));
		}

		/// <summary>The clan's leader or rank 4 accepts a player's application (act.arc), or the player an invitation (act.rac): the player joins the clan.</summary>
		private void AcceptRequest (Session session, JsonObject request)
		{
			(JsonObject alliance, JsonObject found) = FindRequest (request["mkk"]);
			JsonObject profile = found == null ? null : Profile (Int (found["uid"]));
			int role = Int (_state["user"]["aln"]?["rid"]);
			bool mayAccept = Text (request["e"]) == "act.rac" ? profile == _state["user"]
				: alliance == MyAlliance () && (role == RoleLeader || role == RoleRang4);
			if (profile == null || Int (profile["aln"]?["aid"]) != 0 || !mayAccept) {
				Error (session, ErrorParameters);
				return;
			}

			alliance["requests"].AsArray ().Remove (found);
			if (profile == _state["user"]) {
				Join (session, alliance, RoleRang1);
			} else {
				profile["aln"] = new JsonObject { ["aid"] = Int (alliance["aid"]), ["n"] = Text (alliance["n"]), ["t"] = Text (alliance["t"]), ["rid"] = RoleRang1 };
				session.Send (Event ("rba.rmv", "rqs", RequestEntry (alliance, found)));
				session.Send (Event ("mmb.add1", "mmb", new JsonObject { ["usr"] = profile.DeepClone (), ["rid"] = RoleRang1 }));
				session.Send (new JsonObject { ["e"] = "aln.upd", ["aln"] = AllianceEntry (alliance) });
			}

			Ack (session, Text (request["e"]));
		}

		private JsonObject RequestEntry (JsonObject alliance, JsonObject request)
		{
			return new JsonObject {
				["rkk"] = Text (request["rkk"]), ["tid"] = Int (request["tid"]), ["m"] = Text (request["m"]),
				["aln"] = AllianceEntry (alliance), ["usr"] = Profile (Int (request["uid"]))?.DeepClone ()
			};
		}

		/// <summary>The player's own requests (rqu.add), or those of the player's clan (rqa.add): {rqs: [{rkk, tid, aln, usr}]}.</summary>
		private void SendRequests (Session session, string name, bool ofMyAlliance)
		{
			int userId = Int (_state["user"]["uid"]);
			JsonObject mine = MyAlliance ();
			var list = new List<JsonNode> ();
			foreach (JsonNode alliance in _state["alliances"].AsArray ()) {
				foreach (JsonNode found in alliance["requests"].AsArray ()) {
					if (ofMyAlliance ? alliance == mine : Int (found["uid"]) == userId) {
						list.Add (RequestEntry (alliance.AsObject (), found.AsObject ()));
					}
				}
			}

			session.Send (Event (name, "rqs", list.ToArray ()));
		}

		/// <summary>The clans the player has requests with, by kind: {rqs: [{tid, ids: [aid]}]}.</summary>
		private void SendShortRequests (Session session, string name)
		{
			var kinds = new SortedDictionary<int, JsonArray> ();
			foreach (JsonNode alliance in _state["alliances"].AsArray ()) {
				foreach (JsonNode found in alliance["requests"].AsArray ()) {
					if (Int (found["uid"]) == Int (_state["user"]["uid"])) {
						if (!kinds.ContainsKey (Int (found["tid"]))) {
							kinds[Int (found["tid"])] = new JsonArray ();
						}

						kinds[Int (found["tid"])].Add (Int (alliance["aid"]));
					}
				}
			}

			var list = new JsonArray ();
			foreach (KeyValuePair<int, JsonArray> pair in kinds) {
				list.Add (new JsonObject { ["tid"] = pair.Key, ["ids"] = pair.Value });
			}

			session.Send (new JsonObject { ["e"] = name, ["rqs"] = list });
		}

		#endregion

		#region Members and leadership

		/// <summary>The member of the player's clan the request names, when the player leads the clan or is its rank 4 and the member ranks below him.</summary>
		private JsonObject ManagedMember (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			JsonObject profile = Profile (Int (request["uid"]));
			int role = Int (_state["user"]["aln"]?["rid"]);
			if (alliance == null || profile == null || profile == _state["user"] || Int (profile["aln"]?["aid"]) != Int (alliance["aid"])
				|| (role != RoleLeader && role != RoleRang4) || Int (profile["aln"]["rid"]) <= role) {
				Error (session, ErrorParameters);
				return null;
			}

			return profile;
		}

		private void ExpelMember (Session session, JsonObject request)
		{
			JsonObject profile = ManagedMember (session, request);
			if (profile == null) {
				return;
			}

			profile["aln"] = new JsonObject { ["aid"] = 0 };
			session.Send (new JsonObject { ["e"] = "mmb.del", ["usr"] = profile.DeepClone () });
			session.Send (new JsonObject { ["e"] = "aln.upd", ["aln"] = AllianceEntry (MyAlliance ()) });
			Ack (session, "act.afa");
		}

		private void ChangeRole (Session session, JsonObject request)
		{
			JsonObject profile = ManagedMember (session, request);
			int role = Int (request["rid"]);
			if (profile == null || role <= Int (_state["user"]["aln"]["rid"]) || role > RoleRang1) {
				Error (session, ErrorParameters);
				return;
			}

			profile["aln"]["rid"] = role;
			session.Send (Event ("mmb.upd", "mmb", new JsonObject { ["usr"] = profile.DeepClone (), ["rid"] = role }));
			Ack (session, "act.ars");
		}

		/// <summary>The leader gives the clan to a member and becomes its rank 4.</summary>
		private void ChangeLeader (Session session, JsonObject request)
		{
			JsonObject profile = ManagedMember (session, request);
			if (profile == null || Int (_state["user"]["aln"]["rid"]) != RoleLeader) {
				return;
			}

			profile["aln"]["rid"] = RoleLeader;
			_state["user"]["aln"]["rid"] = RoleRang4;
			session.Send (Event ("mmb.upd", "mmb",
				new JsonObject { ["usr"] = _state["user"].DeepClone (), ["rid"] = RoleRang4 },
				new JsonObject { ["usr"] = profile.DeepClone (), ["rid"] = RoleLeader }));
			session.Send (new JsonObject { ["e"] = "aln.upd", ["aln"] = AllianceEntry (MyAlliance ()) });
			Ack (session, "act.ald");
		}

		/// <summary>A field of the player's clan (status, description, emblem) takes the request's value; aln.upd.</summary>
		private void ChangeAlliance (Session session, JsonObject request, string field, string allianceField)
		{
			JsonObject alliance = MyAlliance ();
			if (alliance == null) {
				Error (session, ErrorParameters);
				return;
			}

			alliance[allianceField] = request[field]?.DeepClone ();
			session.Send (new JsonObject { ["e"] = "aln.upd", ["aln"] = AllianceEntry (alliance) });
			Ack (session, Text (request["e"]));
		}

		private void RenameAlliance (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			string name = Text (request["n"]).Trim ();
			string tag = Text (request["t"]).Trim ();
			if (alliance == null || (name != Text (alliance["n"]) && !IsFree ("n", name)) || (tag != Text (alliance["t"]) && !IsFree ("t", tag))) {
				Error (session, ErrorParameters);
				return;
			}

			// The clan's new name costs the rename item (the state's allianceRenameItem), or its price in gold.
			if (!PayForItem (session, request, Int (_state["allianceRenameItem"]))) {
				return;
			}

			alliance["n"] = name;
			alliance["t"] = tag;
			session.Send (new JsonObject { ["e"] = "aln.upd", ["aln"] = AllianceEntry (alliance) });
			Ack (session, "act.ara");
		}

		#endregion

		#region Wall, rules and message to all

		private JsonObject WallEntry (JsonObject alliance, JsonNode message)
		{
			var entry = (JsonObject)message.DeepClone ();
			entry["aid"] = Int (alliance["aid"]);
			entry["usr"] = Profile (Int (message["uid"]))?.DeepClone ();
			return entry;
		}

		private void WallList (Session session, JsonObject request)
		{
			JsonObject alliance = Alliance (Int (request["aid"]));
			if (alliance == null) {
				Error (session, ErrorParameters);
				return;
			}

			var list = new List<JsonNode> ();
			foreach (JsonNode message in alliance["wall"].AsArray ()) {
				list.Add (WallEntry (alliance, message));
			}

			session.Send (Event ("wll.add", "wll", list.ToArray ()));
			Ack (session, "act.wll");
		}

		private void WallAdd (Session session, JsonObject request)
		{
			JsonObject alliance = Alliance (Int (request["aid"]));
			string text = Text (request["m"]);
			if (alliance == null || string.IsNullOrWhiteSpace (text)) {
				Error (session, ErrorParameters);
				return;
			}

			var message = new JsonObject { ["mkk"] = "w" + NextKey (), ["dt"] = Now, ["m"] = text, ["uid"] = Int (_state["user"]["uid"]) };
			alliance["wall"].AsArray ().Add (message);
			session.Send (Event ("wll.add", "wll", WallEntry (alliance, message)));
			Ack (session, "act.wad");
		}

		private void WallRemove (Session session, JsonObject request)
		{
			JsonObject alliance = Alliance (Int (request["aid"]));
			if (alliance == null || request["mkk"] is not JsonArray keys) {
				Error (session, ErrorParameters);
				return;
			}

			var removed = new List<JsonNode> ();
			foreach (JsonNode key in keys) {
				JsonObject message = Find (alliance["wall"].AsArray (), "mkk", key);
				if (message != null) {
					alliance["wall"].AsArray ().Remove (message);
					removed.Add (WallEntry (alliance, message));
				}
			}

			session.Send (Event ("wll.rmv", "wll", removed.ToArray ()));
			Ack (session, "act.wrm");
		}

		/// <summary>The rules of the player's clan, or null (with the error sent).</summary>
		private JsonArray Rules (Session session)
		{
			JsonObject alliance = MyAlliance ();
			if (alliance == null) {
				Error (session, ErrorParameters);
				return null;
			}

			return alliance["rules"].AsArray ();
		}

		private void RuleList (Session session, JsonObject request)
		{
			JsonArray rules = Rules (session);
			if (rules != null) {
				session.Send (new JsonObject { ["e"] = "aln.arl", ["rls"] = rules.DeepClone () });
				Ack (session, "act.arl");
			}
		}

		private void RuleAdd (Session session, JsonObject request)
		{
			JsonArray rules = Rules (session);
			if (rules == null) {
				return;
			}

			var rule = new JsonObject { ["id"] = "r" + NextKey (), ["pos"] = Int (request["pos"]), ["ttl"] = Text (request["ttl"]), ["txt"] = Text (request["txt"]) };
			rules.Add (rule);
			JsonObject added = (JsonObject)rule.DeepClone ();
			added["e"] = "aln.ard";
			session.Send (added);
			Ack (session, "act.ari");
		}

		private void RuleUpdate (Session session, JsonObject request)
		{
			JsonArray rules = Rules (session);
			JsonObject rule = rules == null ? null : Find (rules, "id", request["id"]);
			if (rule == null) {
				Error (session, ErrorParameters);
				return;
			}

			rule["pos"] = Int (request["pos"]);
			rule["ttl"] = Text (request["ttl"]);
			rule["txt"] = Text (request["txt"]);
			JsonObject updated = (JsonObject)rule.DeepClone ();
			updated["e"] = "aln.aru";
			session.Send (updated);
			Ack (session, "act.arp");
		}

		private void RuleRemove (Session session, JsonObject request)
		{
			JsonArray rules = Rules (session);
			JsonObject rule = rules == null ? null : Find (rules, "id", request["id"]);
			if (rule == null) {
				Error (session, ErrorParameters);
				return;
			}

			rules.Remove (rule);
			session.Send (new JsonObject { ["e"] = "aln.arr", ["id"] = Text (rule["id"]) });
			Ack (session, "act.are");
		}

		/// <summary>Each rule of ids takes the position at the same index of pos; the members hear that the rules changed.</summary>
		private void RuleSort (Session session, JsonObject request)
		{
			JsonArray rules = Rules (session);
			if (rules == null || request["ids"] is not JsonArray ids || request["pos"] is not JsonArray positions) {
				return;
			}

			for (int i = 0; i < ids.Count && i < positions.Count; i++) {
				JsonObject rule = Find (rules, "id", ids[i]);
				if (rule != null) {
					rule["pos"] = Int (positions[i]);
				}
			}

			session.Send (new JsonObject { ["e"] = "ars.unr" });
			Ack (session, "act.aro");
		}

		/// <summary>The message reaches every member's mail box as a system mail; the player's own is the one the stand-in keeps.</summary>
		private void MessageToAll (Session session, JsonObject request)
		{
			if (MyAlliance () == null || string.IsNullOrWhiteSpace (Text (request["m"]))) {
				Error (session, ErrorParameters);
				return;
			}

			var mail = new JsonObject {
				["mkk"] = "m" + NextKey (), ["gid"] = MailGroupSystem, ["tid"] = MailTypeSystem, ["sid"] = MailTypeSystem, ["u"] = true, ["tm"] = Now,
				["t"] = Text (request["t"]), ["ms"] = Text (request["m"]), ["usr"] = _state["user"].DeepClone ()
			};
			_state["mails"].AsArray ().Add (mail);
			session.Send (Event ("mal.add", "mal", mail));
			session.Send (MailCounters (MailGroupSystem));
			Ack (session, "act.alm");
		}

		#endregion

		#region Help and store

		/// <summary>The player asks the clan to speed up a running queue entry: hrq.add with its timer.</summary>
		private void AskHelp (Session session, JsonObject request, int helpType, string keyField)
		{
			JsonObject alliance = MyAlliance ();
			QueueTimer timer = FindTimer (request);
			if (alliance == null || timer == null) {
				Error (session, alliance == null ? ErrorParameters : ErrorQueueKey);
				return;
			}

			var help = new JsonObject {
				["htp"] = helpType, ["pkk"] = Text (request[keyField]), ["cid"] = timer.CityId, ["uid"] = Int (_state["user"]["uid"]), ["hc"] = 0,
				["t"] = Math.Max (0, timer.End - Now), ["s"] = timer.Total,
				["bid"] = timer.Entry["bid"]?.DeepClone (), ["l"] = timer.Entry["l"]?.DeepClone ()
			};
			alliance["helps"].AsArray ().Add (help);
			session.Send (Event ("hrq.add", "hrq", help));
			Ack (session, Text (request["e"]));
		}

		/// <summary>
		/// The player helps the clansmen's requests of the keys: each counts one more helper and leaves the player's list
		/// (hur.del); the player earns a help point for each (cpn.upd).
		/// </summary>
		private void GiveHelp (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			if (alliance == null || request["k"] is not JsonArray keys) {
				Error (session, ErrorParameters);
				return;
			}

			var helped = new List<JsonNode> ();
			foreach (JsonNode key in keys) {
				JsonObject help = Find (alliance["helps"].AsArray (), "pkk", key);
				if (help != null && Int (help["uid"]) != Int (_state["user"]["uid"]) && !HasHelped (help)) {
					help["hc"] = Int (help["hc"]) + 1;
					(help["hlp"] ??= new JsonArray ()).AsArray ().Add (Int (_state["user"]["uid"]));
					helped.Add (help);
				}
			}

			_state["helpPoints"] = Int (_state["helpPoints"]) + helped.Count;
			session.Send (Event ("hur.del", "ids", helped.ToArray ()));
			session.Send (new JsonObject { ["e"] = "cpn.upd", ["p"] = Int (_state["helpPoints"]) });
			Ack (session, "act.hrh");
		}

		/// <summary>Whether the player is among the helpers (hlp) of the request.</summary>
		private bool HasHelped (JsonNode help)
		{
			if (help["hlp"] is JsonArray helpers) {
				foreach (JsonNode helper in helpers) {
					if (Int (helper) == Int (_state["user"]["uid"])) {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The player buys items of the clan store for his loyalty points (the state's storeLoyaltyPrices each): they go
		/// to the inventory and leave the store (sit.upd, usr.lpn).
		/// </summary>
		private void BuyFromStore (Session session, JsonObject request)
		{
			if (TakeFromStore (session, request)) {
				Ack (session, "act.bis");
			}
		}

		/// <summary>Moves the request's items (iid, c) from the clan store to the player's inventory for his loyalty points.</summary>
		private bool TakeFromStore (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			JsonObject item = alliance == null ? null : Find (alliance["store"].AsArray (), "iid", request["iid"]);
			long count = Long (request["c"]);
			long price = Long (_state["storeLoyaltyPrices"]?[Text (request["iid"])]) * count;
			if (item == null || count <= 0 || count > Long (item["c"]) || price > Long (_state["loyaltyPoints"])) {
				Error (session, ErrorItemNotEnough);
				return false;
			}

			_state["loyaltyPoints"] = Long (_state["loyaltyPoints"]) - price;
			session.Send (new JsonObject { ["e"] = "usr.lpn", ["lpn"] = Long (_state["loyaltyPoints"]) });
			item["c"] = Long (item["c"]) - count;
			session.Send (Event ("sit.upd", "itm", item));
			GiveItems (session, Int (item["iid"]), count);
			return true;
		}

		/// <summary>The clan procures items for its store at the state's valour price each (storePrices); aln.vpn and sit.upd.</summary>
		private void OrderToStore (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			long price = Long (_state["storePrices"][Text (request["iid"])]);
			long count = Long (request["c"]);
			long points = Long (_state["valourPoints"]);
			if (alliance == null || price <= 0 || count <= 0 || price * count > points) {
				Error (session, ErrorParameters);
				return;
			}

			_state["valourPoints"] = points - price * count;
			JsonObject item = Find (alliance["store"].AsArray (), "iid", request["iid"]);
			if (item == null) {
				item = new JsonObject { ["iid"] = Int (request["iid"]), ["c"] = 0 };
				alliance["store"].AsArray ().Add (item);
			}

			item["c"] = Long (item["c"]) + count;
			session.Send (new JsonObject { ["e"] = "aln.vpn", ["vpn"] = points - price * count });
			session.Send (Event ("sit.upd", "itm", item));
			Ack (session, "act.bic");
		}

		#endregion
	}
}
