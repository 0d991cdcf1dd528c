// Stands in for the game server: adding and removing contacts, the chat (a message goes back to its room as cht.add
// from the sender), the ratings, ranked from the state file's player and the other players, and the links of the
// player to a sign-in service's token (abc.bfb…), by which another game restores him (abc.rfb, abc.cra); a token linked
// to nobody gets the client's unknown-user warning.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// RatingType of the server API.
		private const int RatingPowerUser = 1;
		private const int RatingPowerAlliance = 2;

		// The client's warning for a user it cannot find (Constants.WarningUserNotFound): nothing is linked to the token.
		private const int WarningUserNotFound = 1029;

		private int _chatId;

		private void AddSocialHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.cna"] = AddContact;
			handlers["act.cnd"] = RemoveContact;
			handlers["act.cht"] = SendChatMessage;
			handlers["act.rtt"] = (session, request) => SendRatings (session, request, "rtn.rtt");
			handlers["act.rat"] = (session, request) => SendRatings (session, request, "rtn.alt");
			foreach (string service in LinkCommands) {
				handlers["abc.b" + service] = LinkAccount;
				handlers["abc.r" + service] = RestoreAccount;
			}
			handlers["abc.cra"] = ConfirmRestore;
		}

		#region Links

		// The services' parts of SocialPlugin's link and restore commands, in BindingService order (Facebook, Game Center,
		// Google Play Games) and their flags in usr.bgu.
		private static readonly string[] LinkCommands = { "fb", "gc", "pgdc" };
		private static readonly string[] LinkFlags = { "fb", "gc", "gp" };

		/// <summary>The player (his whole state) each service's token is linked to; a deleted profile's stays.</summary>
		private readonly Dictionary<string, JsonObject> _links = new Dictionary<string, JsonObject> ();

		/// <summary>The player a restore on the game connection found, until it is confirmed.</summary>
		private JsonObject _restoring;

		private static string LinkKey (JsonObject request)
		{
			return Text (request["e"]).Substring (5) + ":" + Text (request["token"]);
		}

		/// <summary>The services the player is linked to (usr.bgu).</summary>
		private JsonObject LinkState ()
		{
			var state = new JsonObject { ["e"] = "usr.bgu" };
			for (int i = 0; i < LinkCommands.Length; i++) {
				state[LinkFlags[i]] = false;
				foreach (KeyValuePair<string, JsonObject> link in _links) {
					if (link.Value == _state && link.Key.StartsWith (LinkCommands[i] + ":")) {
						state[LinkFlags[i]] = true;
					}
				}
			}
			return state;
		}

		private void LinkAccount (Session session, JsonObject request)
		{
			if (string.IsNullOrEmpty (Text (request["token"]))) {
				Error (session, ErrorToken);
				return;
			}

			_links[LinkKey (request)] = _state;
			session.Send (LinkState ());
			Ack (session, Text (request["e"]));
		}

		/// <summary>
		/// The account the token is linked to (usr.bui). Before the game login (on the balancer) the restore takes it at
		/// once, and the login that follows is its player's; in the game it waits for abc.cra.
		/// </summary>
		private void RestoreAccount (Session session, JsonObject request)
		{
			if (!_links.TryGetValue (LinkKey (request), out JsonObject found)) {
				Error (session, WarningUserNotFound);
				return;
			}

			JsonNode user = found["user"];
			string loginId = null;
			foreach (KeyValuePair<string, JsonNode> account in found["accounts"].AsObject ()) {
				loginId ??= account.Key;
			}

			Ack (session, Text (request["e"]));
			session.Send (new JsonObject {
				["e"] = "usr.bui", ["n"] = Text (user["fn"]), ["ph"] = Text (user["ph"]), ["p"] = Number (user["pwr"]), ["cl"] = Int (user["cl"]),
				["kid"] = Int (user["lcn"]["kid"]), ["r"] = Long (found["registered"]), ["v"] = Now, ["lid"] = loginId
			});
			_restoring = found;
			if (session.UserId == 0) {
				ConfirmRestore (session, request);
			}
		}

		/// <summary>The found player becomes this device's: its login ids log in to him from now on.</summary>
		private void ConfirmRestore (Session session, JsonObject request)
		{
			if (_restoring == null) {
				Error (session, ErrorParameters);
				return;
			}

			foreach (KeyValuePair<string, JsonNode> account in _state["accounts"].AsObject ()) {
				_restoring["accounts"][account.Key] = Int (_restoring["user"]["uid"]);
			}
			_state = _restoring;
			_restoring = null;
			_timers.Clear ();
			if (Text (request["e"]) == "abc.cra") {
				Ack (session, "abc.cra");
			}
		}

		#endregion

		#region Contacts

		private void AddContact (Session session, JsonObject request)
		{
			JsonArray contacts = _state["contacts"].AsArray ();
			if (Profile (Int (request["uid"])) == null || Find (contacts, "uid", request["uid"]) != null) {
				Error (session, ErrorParameters);
				return;
			}

			var contact = new JsonObject {
				["uid"] = Int (request["uid"]), ["n"] = Text (request["n"]), ["d"] = Text (request["d"]), ["ph"] = Text (request["p"]), ["f"] = Int (request["f"])
			};
			contacts.Add (contact);
			session.Send (Event ("cnt.add", "cnt", contact));
			Ack (session, "act.cna");
		}

		private void RemoveContact (Session session, JsonObject request)
		{
			JsonObject contact = Find (_state["contacts"].AsArray (), "uid", request["uid"]);
			if (contact == null) {
				Error (session, ErrorParameters);
				return;
			}

			_state["contacts"].AsArray ().Remove (contact);
			session.Send (Event ("cnt.del", "cnt", contact));
			Ack (session, "act.cnd");
		}

		#endregion

		#region Chat

		/// <summary>
		/// The message joins its room (rid) from the player who sent it, with his clan's tag as the clan has it (at), in his
		/// kingdom, at the server's time, with its text (m) and what it carries besides (md, a shared report).
		/// </summary>
		private void SendChatMessage (Session session, JsonObject request)
		{
			string text = Text (request["m"]);
			string data = Text (request["md"]);
			if (string.IsNullOrWhiteSpace (text) && string.IsNullOrEmpty (data)) {
				Error (session, ErrorParameters);
				return;
			}

			JsonNode user = _state["user"];
			var message = new JsonObject {
				["uid"] = Int (user["uid"]), ["fn"] = Text (user["fn"]), ["ph"] = Text (user["ph"]), ["fid"] = Int (user["fid"]),
				["vl"] = Int (user["vl"]), ["aid"] = Int (user["aln"]["aid"]), ["at"] = Text (MyAlliance ()?["t"]), ["rid"] = Int (request["rid"]), ["id"] = ++_chatId,
				["kid"] = Int (user["lcn"]["kid"]), ["m"] = text, ["md"] = data, ["t"] = Now
			};
			session.Send (Event ("cht.add", "cht", message));
			Ack (session, "act.cht");
		}

		#endregion

		#region Ratings

		/// <summary>
		/// A page (f from, c count) of a rating type (rid) and period (pid), best first: the players by their power, or
		/// by their rating of that type (rtn), the clans (rtn.alt) by their members' ratings of it; where a player's
		/// "pastRatings" hold the type for the period asked (by its number), that rating.
		/// </summary>
		private void SendRatings (Session session, JsonObject request, string name)
		{
			int type = Int (request["rid"]);
			bool ofClans = name == "rtn.alt";
			var rows = new List<(JsonObject User, double Rating)> ();
			var profiles = new List<(JsonObject User, JsonNode Ratings, JsonNode Past)> { (_state["user"].AsObject (), _state["ratings"], _state["pastRatings"]) };
			foreach (JsonNode player in _state["players"].AsArray ()) {
				profiles.Add ((player["usr"].AsObject (), player["rtn"], player["pastRatings"]));
			}

			var clans = new Dictionary<int, int> ();
			foreach ((JsonObject user, JsonNode ratings, JsonNode past) in profiles) {
				// A clan's rating is its members' ratings.
				JsonNode ofPeriod = Find (past?[Text (request["pid"])]?.AsArray () ?? new JsonArray (), "rid", type == RatingPowerAlliance ? RatingPowerUser : type);
				double rating = ofPeriod != null ? Number (ofPeriod["r"])
					: type == RatingPowerUser || type == RatingPowerAlliance ? Number (user["pwr"]) : Number (Find (ratings.AsArray (), "rid", request["rid"])?["r"]);
				int clan = Int (user["aln"]["aid"]);
				if (!ofClans) {
					rows.Add ((user, rating));
				} else if (clan != 0 && clans.TryGetValue (clan, out int row)) {
					rows[row] = (rows[row].User, rows[row].Rating + rating);
				} else if (clan != 0) {
					clans[clan] = rows.Count;
					rows.Add ((user, rating));
				}
			}

			rows.Sort ((first, second) => second.Rating.CompareTo (first.Rating));
			int from = Math.Max (0, Int (request["f"]));
			int count = request["c"] == null ? rows.Count : Math.Max (0, Int (request["c"]));
			var list = new JsonArray ();
			for (int i = from; i < rows.Count && i < from + count; i++) {
				list.Add (new JsonObject { ["usr"] = rows[i].User.DeepClone (), ["r"] = rows[i].Rating, ["pl"] = (i + 1).ToString () });
			}

			session.Send (new JsonObject {
				["e"] = name, ["rid"] = type, ["pid"] = Int (request["pid"]), ["f"] = from, ["c"] = list.Count, ["t"] = rows.Count, ["rtn"] = list
			});
			Ack (session, Text (request["e"]));
		}

		#endregion
	}
}
