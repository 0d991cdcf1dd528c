// Stands in for the game server: the running competitions of the state file (their details, rating, clan members'
// points and presents), following the client's CompetitionsPlugin, and the daily chest and daily login bonus,
// following its GamePlugin. What requests change is kept for the run.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private void AddEventHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.cmo"] = OpenCompetition;
			handlers["act.cmr"] = CompetitionRating;
			handlers["act.cma"] = CompetitionAllianceMembers;
			handlers["act.cmp"] = TakeCompetitionPresents;
			handlers["act.lcr"] = OpenDailyChest;
			handlers["act.dlo"] = TakeDailyLoginBonus;
		}

		/// <summary>At login: the competitions (cmp.add), the daily chest's timer (lct.add) and, when not yet taken, the day's login bonus (dlo.add).</summary>
		private void SendEvents (Session session)
		{
			var competitions = new JsonArray ();
			foreach (JsonNode competition in _state["competitions"].AsArray ()) {
				competitions.Add (CompetitionEntry (competition.AsObject ()));
			}

			session.Send (new JsonObject { ["e"] = "cmp.add", ["cmp"] = competitions });
			session.Send (DailyChest ());
			JsonObject bonus = _state["dailyLoginBonus"].AsObject ();
			if (!Bool (bonus["taken"])) {
				session.Send (new JsonObject { ["e"] = "dlo.add", ["bid"] = Int (bonus["bid"]) });
			}
		}

		#region Competitions

		private JsonObject Competition (Session session, JsonObject request)
		{
			JsonObject competition = Find (_state["competitions"].AsArray (), "tid", request["tid"]);
			if (competition == null) {
				Error (session, ErrorParameters);
			}

			return competition;
		}

		/// <summary>
		/// The competition as sent: its fields, without the players' points the stand-in keeps, and its start and finish
		/// as server times (stt, fnt: {t}), the finish its seconds left (t) from now. A throne battle (thb) lists the
		/// player's clansmen where their cities stand: in the throne kingdom (mat) or at home (mah).
		/// </summary>
		private JsonObject CompetitionEntry (JsonObject competition)
		{
			var entry = (JsonObject)competition.DeepClone ();
			entry.Remove ("points");
			entry["stt"] = new JsonObject { ["t"] = Now };
			entry["fnt"] = new JsonObject { ["t"] = Now + Long (competition["t"]) };
			if (entry["thb"] is JsonObject throne) {
				int allianceId = Int (_state["user"]["aln"]?["aid"]);
				var atThrone = new JsonArray ();
				var atHome = new JsonArray ();
				foreach (JsonObject profile in Profiles ()) {
					if (allianceId != 0 && Int (profile["aln"]?["aid"]) == allianceId) {
						(Int (profile["lcn"]?["kid"]) == ThroneKingdomId () ? atThrone : atHome).Add (profile.DeepClone ());
					}
				}

				throne["mat"] = atThrone;
				throne["mah"] = atHome;
			}

			return entry;
		}

		/// <summary>The players ranked by their points in the competition (its "points" by user id): [{pl, p, usr}].</summary>
		private List<JsonNode> CompetitionMembers (JsonObject competition, Func<JsonObject, bool> which)
		{
			var members = new List<(double Points, JsonObject Profile)> ();
			foreach (JsonObject profile in Profiles ()) {
				if (which (profile)) {
					members.Add ((Number (competition["points"]?[Text (profile["uid"])]), profile));
				}
			}

			members.Sort ((a, b) => b.Points.CompareTo (a.Points));
			return members.ConvertAll<JsonNode> (member => new JsonObject {
				["pl"] = members.IndexOf (member) + 1, ["p"] = member.Points, ["usr"] = member.Profile.DeepClone ()
			});
		}

		/// <summary>cmp.opn: the competition with the player's points (p), which are his own (pp).</summary>
		private void OpenCompetition (Session session, JsonObject request)
		{
			JsonObject competition = Competition (session, request);
			if (competition == null) {
				return;
			}

			JsonObject entry = CompetitionEntry (competition);
			entry["e"] = "cmp.opn";
			entry["p"] = Number (competition["points"]?[Text (_state["user"]["uid"])]);
			entry["pp"] = entry["p"].DeepClone ();
			// A clan war's two clans and their points in one (aip).
			if (competition["aln1"] != null) {
				var pair = new JsonObject ();
				foreach (JsonNode side in AllianceSides (competition)) {
					foreach (var field in side.AsObject ()) {
						pair[field.Key] = field.Value.DeepClone ();
					}
				}

				entry["aip"] = pair;
			}

			session.Send (entry);
			Ack (session, "act.cmo");
		}

		/// <summary>cmp.rtn: the page of the rating from f, c long, and the number ranked (ttl).</summary>
		private void CompetitionRating (Session session, JsonObject request)
		{
			JsonObject competition = Competition (session, request);
			if (competition == null) {
				return;
			}

			// The clans' competitions and wars rank the clans (alns), by their players' points; the others the players (mmb).
			bool clans = Array.IndexOf (ClanRatedKinds, Int (competition["ctp"])) >= 0;
			List<JsonNode> members = clans ? CompetitionAlliances (competition) : CompetitionMembers (competition, profile => true);
			int from = Math.Clamp (Int (request["f"]), 0, members.Count);
			int count = Math.Clamp (Int (request["c"]), 0, members.Count - from);
			var rating = new JsonObject {
				["e"] = "cmp.rtn", ["tid"] = Int (competition["tid"]), ["ttl"] = members.Count, [clans ? "alns" : "mmb"] = new JsonArray (members.GetRange (from, count).ToArray ())
			};
			// A war's two sides, one entry each (okp: kid1/k1p, then kid2/k2p; oap: aid1/a1p, then aid2/a2p),
			// with the points of their players, for the war's own tabs (not the league's rating, lg); no other war
			// runs beside it (otkp, otap).
			if (!Bool (request["lg"]) && competition["aln1"] != null) {
				rating["oap"] = AllianceSides (competition);
				rating["otap"] = new JsonArray ();
			} else if (!Bool (request["lg"]) && competition["ip"] is JsonObject kingdoms) {
				rating["okp"] = new JsonArray (
					Side (competition, "kid1", "k1p", Int (kingdoms["kid1"]), profile => Int (profile["lcn"]?["kid"])),
					Side (competition, "kid2", "k2p", Int (kingdoms["kid2"]), profile => Int (profile["lcn"]?["kid"])));
				rating["otkp"] = new JsonArray ();
			}

			session.Send (rating);
			Ack (session, "act.cmr");
		}

		// CompetitionsType's Alliance, KingdomsBattle, KingdomAllianceBattle and Kingdom, whose rating lists clans.
		private static readonly int[] ClanRatedKinds = { 2, 6, 10, 54 };

		/// <summary>The clans ranked by the points of their players: {pl, p, aln}.</summary>
		private List<JsonNode> CompetitionAlliances (JsonObject competition)
		{
			var alliances = new List<(double Points, JsonObject Alliance)> ();
			foreach (JsonNode alliance in _state["alliances"].AsArray ()) {
				alliances.Add ((Number (Side (competition, "aid", "p", Int (alliance["aid"]), profile => Int (profile["aln"]?["aid"]))["p"]), alliance.AsObject ()));
			}

			alliances.Sort ((a, b) => b.Points.CompareTo (a.Points));
			return alliances.ConvertAll<JsonNode> (alliance => new JsonObject {
				["pl"] = alliances.IndexOf (alliance) + 1, ["p"] = alliance.Points, ["aln"] = AllianceEntry (alliance.Alliance)
			});
		}

		private JsonArray AllianceSides (JsonObject competition)
		{
			return new JsonArray (
				Side (competition, "aid1", "a1p", Int (competition["aln1"]["aid"]), profile => Int (profile["aln"]?["aid"])),
				Side (competition, "aid2", "a2p", Int (competition["aln2"]["aid"]), profile => Int (profile["aln"]?["aid"])));
		}

		private JsonObject Side (JsonObject competition, string idKey, string pointsKey, int id, Func<JsonObject, int> sideOf)
		{
			double points = 0;
			foreach (JsonNode member in CompetitionMembers (competition, profile => sideOf (profile) == id)) {
				points += Number (member["p"]);
			}

			return new JsonObject { [idKey] = id, [pointsKey] = points };
		}

		/// <summary>cmp.amb: the points of the player's clansmen.</summary>
		private void CompetitionAllianceMembers (Session session, JsonObject request)
		{
			JsonObject competition = Competition (session, request);
			if (competition == null) {
				return;
			}

			int allianceId = Int (_state["user"]["aln"]?["aid"]);
			List<JsonNode> members = CompetitionMembers (competition, profile => allianceId != 0 && Int (profile["aln"]?["aid"]) == allianceId);
			session.Send (new JsonObject { ["e"] = "cmp.amb", ["tid"] = Int (competition["tid"]), ["mmb"] = new JsonArray (members.ToArray ()) });
			Ack (session, "act.cma");
		}

		/// <summary>The presents of a competition, once: they are given and the competition says so (cmp.upr with rp).</summary>
		private void TakeCompetitionPresents (Session session, JsonObject request)
		{
			JsonObject competition = Competition (session, request);
			if (competition == null) {
				return;
			}

			if (Bool (competition["rp"])) {
				Error (session, ErrorParameters);
				return;
			}

			competition["rp"] = true;
			Award (session, competition["prs"] as JsonArray);
			session.Send (new JsonObject { ["e"] = "cmp.upr", ["tid"] = Int (competition["tid"]), ["rp"] = true });
			Ack (session, "act.cmp");
		}

		#endregion

		#region Daily bonus

		/// <summary>lct.add: the chest's key, city type and the seconds until it opens.</summary>
		private JsonObject DailyChest ()
		{
			JsonObject chest = _state["dailyChest"].AsObject ();
			var entry = new JsonObject { ["lti"] = Int (chest["lti"]), ["cid"] = Int (chest["cid"]), ["t"] = Math.Max (0, Long (chest["at"]) - Now) };
			return new JsonObject { ["e"] = "lct.add", ["lct"] = new JsonArray (entry) };
		}

		/// <summary>A chest that is due gives its presents (lcp.rew) and closes until the next one (lct.add).</summary>
		private void OpenDailyChest (Session session, JsonObject request)
		{
			JsonObject chest = _state["dailyChest"].AsObject ();
			if (Long (chest["at"]) > Now || Int (request["cid"]) != Int (chest["cid"])) {
				Error (session, ErrorParameters);
				return;
			}

			JsonArray presents = chest["prs"].AsArray ();
			Award (session, presents);
			session.Send (new JsonObject {
				["e"] = "lcp.rew", ["lcp"] = new JsonArray (new JsonObject { ["cid"] = Int (chest["cid"]), ["prs"] = presents.DeepClone () })
			});
			chest["lti"] = Int (chest["lti"]) + 1;
			chest["at"] = Now + Long (chest["interval"]);
			session.Send (DailyChest ());
			Ack (session, "act.lcr");
		}

		/// <summary>The day's login bonus, once: its presents are given.</summary>
		private void TakeDailyLoginBonus (Session session, JsonObject request)
		{
			JsonObject bonus = _state["dailyLoginBonus"].AsObject ();
			if (Bool (bonus["taken"])) {
				Error (session, ErrorParameters);
				return;
			}

			bonus["taken"] = true;
			Award (session, bonus["prs"] as JsonArray);
			Ack (session, "act.dlo");
		}

		#endregion
	}
}
