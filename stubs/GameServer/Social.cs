// Stands in for the game server: adding and removing contacts, the chat (a message goes back to its room as cht.add
// from the sender) and the ratings, ranked from the state file's player and the other players.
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

		private int _chatId;

		private void AddSocialHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.cna"] = AddContact;
			handlers["act.cnd"] = RemoveContact;
			handlers["act.cht"] = SendChatMessage;
			handlers["act.rtt"] = (session, request) => SendRatings (session, request, "rtn.rtt");
			handlers["act.rat"] = (session, request) => SendRatings (session, request, "rtn.alt");
		}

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

		/// <summary>The message joins its room (rid) from the player who sent it, in his kingdom, at the server's time.</summary>
		private void SendChatMessage (Session session, JsonObject request)
		{
			string text = Text (request["m"]);
			if (string.IsNullOrWhiteSpace (text)) {
				Error (session, ErrorParameters);
				return;
			}

			JsonNode user = _state["user"];
			var message = new JsonObject {
				["uid"] = Int (user["uid"]), ["fn"] = Text (user["fn"]), ["ph"] = Text (user["ph"]), ["fid"] = Int (user["fid"]),
				["vl"] = Int (user["vl"]), ["aid"] = Int (user["aln"]["aid"]), ["rid"] = Int (request["rid"]), ["id"] = ++_chatId,
				["kid"] = Int (user["lcn"]["kid"]), ["m"] = text, ["t"] = Now
			};
			session.Send (Event ("cht.add", "cht", message));
			Ack (session, "act.cht");
		}

		#endregion

		#region Ratings

		/// <summary>
		/// A page (f from, c count) of a rating type (rid) and period (pid), best first: the players by their power, or
		/// by their rating of that type (rtn), the clans by their members' power; where a player's "pastRatings" hold
		/// the type for the period asked (by its number), that rating.
		/// </summary>
		private void SendRatings (Session session, JsonObject request, string name)
		{
			int type = Int (request["rid"]);
			var rows = new List<(JsonObject User, double Rating)> ();
			var profiles = new List<(JsonObject User, JsonNode Ratings, JsonNode Past)> { (_state["user"].AsObject (), _state["ratings"], _state["pastRatings"]) };
			foreach (JsonNode player in _state["players"].AsArray ()) {
				profiles.Add ((player["usr"].AsObject (), player["rtn"], player["pastRatings"]));
			}

			var clans = new Dictionary<int, int> ();
			foreach ((JsonObject user, JsonNode ratings, JsonNode past) in profiles) {
				// A clan's power is its members' power.
				JsonNode ofPeriod = Find (past?[Text (request["pid"])]?.AsArray () ?? new JsonArray (), "rid", type == RatingPowerAlliance ? RatingPowerUser : type);
				double rating = ofPeriod != null ? Number (ofPeriod["r"])
					: type == RatingPowerUser || type == RatingPowerAlliance ? Number (user["pwr"]) : Number (Find (ratings.AsArray (), "rid", request["rid"])?["r"]);
				int clan = Int (user["aln"]["aid"]);
				if (type != RatingPowerAlliance) {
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
