// Stands in for the game server: the hero's hits on a monster of a running monster competition. A hit (act.mrh) costs
// the hero the state's spell power per hit (monsterHit.power; a power attack spends it on as many hits as it pays for,
// at least two) and sends him on a march (mrq) to the monster; when the march ends the monster loses the state's
// damage per hit (lcn.upd), the hero is free again (her.stt) and the hit's report (the monster's health before the
// hit, mh, and the damage, d) comes in the reports group.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// LocationType.Monster, MarchType.HeroMonster, HeroStateType and MailType.HeroMissionMonster of the server API.
		private const int LocationMonster = 72;
		private const int MarchHeroMonster = 9;
		private const int HeroFree = 1;
		private const int HeroAttack = 2;
		private const int MailHeroMissionMonster = 29;

		private void AddMonsterHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.mrh"] = AttackMonster;
		}

		private JsonObject Monster (int x, int y, int kingdomId)
		{
			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (Int (location["lid"]) == LocationMonster && Int (location["lx"]) == x && Int (location["ly"]) == y && Int (location["kid"]) == kingdomId) {
					return location.AsObject ();
				}
			}

			return null;
		}

		private void AttackMonster (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			JsonObject monster = Monster (Int (request["x"]), Int (request["y"]), Int (request["kid"]));
			if (city == null || monster == null) {
				Error (session, city == null ? ErrorCityNotFound : ErrorParameters);
				return;
			}

			JsonObject hero = city["hero"].AsObject ();
			long power = Long (_state["monsterHit"]["power"]);
			long spellPower = Long (hero["sp"]);
			bool powerAttack = Bool (request["pa"]);
			long hits = powerAttack ? Math.Max (spellPower / power, 2) : 1;
			if (Int (hero["tid"]) != HeroFree || spellPower < hits * power) {
				Error (session, ErrorParameters);
				return;
			}

			hero["sp"] = spellPower - hits * power;
			hero["tid"] = HeroAttack;
			session.Send (new JsonObject { ["e"] = "her.stt", ["cid"] = cityId, ["her"] = hero.DeepClone () });
			Ack (session, "act.mrh");
			var entry = new JsonObject {
				["mid"] = MarchHeroMonster, ["did"] = MarchForward, ["h"] = true, ["unt"] = new JsonArray (), ["p"] = powerAttack, ["th"] = hits,
				["usr"] = Target (Int (request["x"]), Int (request["y"]), Int (request["kid"]))
			};
			StartTimer (session, "mrq", "mkk", cityId, entry, Long (_state["durations"]["march"]));
		}

		/// <summary>The hero's march reached the monster: it is hit, the hero comes home and the report is mailed.</summary>
		private void HitMonster (Session session, QueueTimer timer)
		{
			JsonObject march = timer.Entry;
			JsonNode target = march["usr"]["lcn"];
			JsonObject monster = Monster (Int (target["lx"]), Int (target["ly"]), Int (target["kid"]));
			JsonObject hero = City (timer.CityId)["hero"].AsObject ();
			hero["tid"] = HeroFree;
			session.Send (new JsonObject { ["e"] = "her.stt", ["cid"] = timer.CityId, ["her"] = hero.DeepClone () });
			if (monster == null) {
				return;
			}

			long hits = Long (march["th"]);
			long health = Long (monster["h"]);
			long damage = Math.Min (health, hits * Long (_state["monsterHit"]["damage"]));
			monster["h"] = health - damage;
			session.Send (new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray (monster.DeepClone ()) });

			JsonNode competitionMonster = null;
			foreach (JsonNode competition in _state["competitions"].AsArray ()) {
				if (Int (competition["tid"]) == Int (monster["eid"]) && competition["mns"] is JsonArray monsters) {
					competitionMonster = Find (monsters, "id", monster["mid"])?.DeepClone ();
				}
			}

			var mail = new JsonObject {
				["mkk"] = MailKey (), ["gid"] = MailReports, ["u"] = true, ["tm"] = Now, ["tid"] = MailHeroMissionMonster,
				["usr"] = march["usr"].DeepClone (), ["th"] = hits, ["ch"] = 0, ["d"] = damage, ["mh"] = health, ["p"] = Bool (march["p"]),
				["sp"] = Long (hero["sp"]), ["msp"] = Long (hero["spm"]), ["hsp"] = hits * Long (_state["monsterHit"]["power"]),
				["prs"] = new JsonArray (), ["mns"] = competitionMonster,
				["atc"] = new JsonObject { ["usr"] = _state["user"].DeepClone (), ["her"] = hero.DeepClone () }
			};
			_state["mails"].AsArray ().Add (mail);
			session.Send (Event ("mal.add", "mal", mail));
			session.Send (MailCounters (MailReports));
		}
	}
}
