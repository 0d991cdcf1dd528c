// Stands in for the game server: the balancer (abc.cue, scl.atn), the game login (usr.atn with the initial state
// events and gam.stt), the ack of every other request, and the player's state that requests change for the run.
// The city, building and mail actions follow the client's CityPlugin, BuildingPlugin and MailPlugin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using static GameServer.LenientJson;

namespace GameServer
{
	public static class State
	{
		public static JsonObject Load (string path)
		{
			return (JsonObject)LenientJson.Parse (File.ReadAllText (path));
		}
	}

	public partial class Game
	{
		// CommonError and UserError codes of the server API.
		private const int ErrorToken = 3;
		private const int ErrorUserNotFound = 101;
		private const int ErrorParameters = 4;
		private const int ErrorItemNotEnough = 107;
		private const int ErrorCityNotFound = 121;
		private const int ErrorMoneyNotEnough = 122;
		private const int ErrorObtainNotFound = 104;
		private const int ErrorQueueKey = 114;

		private readonly JsonObject _initial;
		private readonly int _port;
		private readonly object _gate = new object ();
		private readonly Dictionary<string, int> _tokens = new Dictionary<string, int> ();
		private readonly Dictionary<string, Action<Session, JsonObject>> _handlers;
		private JsonObject _state;
		private Session _gameSession;
		private int _nextKey;

		public Game (JsonObject state, int port)
		{
			_initial = state;
			_state = (JsonObject)state.DeepClone ();
			_port = port;
			_handlers = CreateHandlers ();
			new Thread (Tick) { IsBackground = true }.Start ();
		}

		private static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds (); } }

		public void Handle (Session session, JsonObject request)
		{
			lock (_gate) {
				string command = Text (request["e"]);
				switch (command) {
				case "abc.cue":
					CheckLoginId (session, request);
					return;
				case "scl.atn":
					BalancerLogin (session, request);
					return;
				case "usr.atn":
					GameLogin (session, request);
					return;
				}

				// Before usr.atn only the balancer's own requests (abc.*) and the ping are answered.
				if (session.UserId == 0 && !command.StartsWith ("abc.") && command != "usr.png") {
					Error (session, ErrorToken);
					return;
				}

				if (_handlers.TryGetValue (command, out Action<Session, JsonObject> handler)) {
					handler (session, request);
				} else {
					Ack (session, command);
				}
			}
		}

		#region Balancer

		private void CheckLoginId (Session session, JsonObject request)
		{
			JsonObject accounts = _state["accounts"].AsObject ();
			session.Send (new JsonObject {
				["e"] = "usr.cue",
				["r"] = accounts.ContainsKey (Text (request["lid"])),
				["cuc"] = accounts.Count,
				["d"] = 0
			});
		}

		private void BalancerLogin (Session session, JsonObject request)
		{
			string loginId = Text (request["lid"]);
			// The client signs its login id as MD5("1_" + lid + "_1"); anything else is refused.
			if (string.IsNullOrEmpty (loginId) || Text (request["tn"]) != Md5 ("1_" + loginId + "_1")) {
				Error (session, ErrorToken);
				return;
			}

			int userId = Int (_state["user"]["uid"]);
			// A login id the server has not seen is a new player, who registers now.
			if (!_state["accounts"].AsObject ().ContainsKey (loginId)) {
				_state["registered"] = Now;
			}
			_state["accounts"][loginId] = userId;

			string token = Guid.NewGuid ().ToString ("N");
			_tokens[token] = userId;

			int serverId = Int (_state["serverId"]);
			session.Send (new JsonObject {
				["e"] = "scl.atn",
				["uid"] = userId,
				["sid"] = serverId,
				["tn"] = token,
				["av"] = false,
				["fb"] = string.Empty,
				["tof"] = Long (_state["termsOfUseVersion"]),
				["us"] = Text (_state["settings"]),
				["sct"] = new JsonArray (new JsonObject { ["id"] = serverId, ["host"] = "127.0.0.1", ["port"] = _port })
			});
		}

		private static string Md5 (string text)
		{
			return Convert.ToHexStringLower (MD5.HashData (Encoding.UTF8.GetBytes (text)));
		}

		#endregion

		#region Game login

		private void GameLogin (Session session, JsonObject request)
		{
			if (!_tokens.TryGetValue (Text (request["tn"]), out int userId) || userId != Int (request["uid"])) {
				Error (session, ErrorToken);
				return;
			}

			if (RefuseLogin (session)) {
				return;
			}

			session.UserId = userId;
			_gameSession = session;
			Ack (session, "usr.atn");

			session.Send (new JsonObject { ["e"] = "srv.tim", ["t"] = Now, ["st"] = Long (_state["seasonStart"]) });
			session.Send (new JsonObject { ["e"] = "usr.sid", ["sid"] = Guid.NewGuid ().ToString ("N") });
			session.Send (new JsonObject { ["e"] = "usr.prf", ["usr"] = _state["user"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "usr.rnd", ["r"] = Long (_state["registered"]) });
			session.Send (new JsonObject { ["e"] = "std.pnt", ["x"] = Int (_state["studyLocation"]["x"]), ["y"] = Int (_state["studyLocation"]["y"]) });
			session.Send (new JsonObject { ["e"] = "usr.mny", ["mny"] = Long (_state["money"]) });
			session.Send (new JsonObject { ["e"] = "usr.lpn", ["lpn"] = Long (_state["loyaltyPoints"]) });
			session.Send (new JsonObject { ["e"] = "usr.upd", ["xp"] = Long (_state["xp"]), ["lvl"] = Int (_state["level"]) });
			session.Send (new JsonObject { ["e"] = "pwr.upd", ["v"] = Number (_state["user"]["pwr"]), ["qp"] = Number (_state["questPower"]) });
			session.Send (new JsonObject { ["e"] = "bnk.vmd", ["vm"] = Int (_state["bankViewMode"]) });
			session.Send (new JsonObject { ["e"] = "inv.add", ["i"] = Int (_state["maxArmors"]) });
			session.Send (new JsonObject { ["e"] = "bkq.upd", ["bq"] = Int (_state["bookmarkQuantity"]) });
			session.Send (new JsonObject { ["e"] = "bst.add", ["bst"] = _state["boosts"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "bkm.add", ["bkm"] = _state["bookmarks"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "itm.add", ["itm"] = _state["items"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "rsc.add", ["rsc"] = _state["researches"].DeepClone () });

			foreach (JsonNode city in _state["cities"].AsArray ()) {
				int cityId = Int (city["cid"]);
				session.Send (new JsonObject { ["e"] = "cty.upd", ["cid"] = cityId, ["n"] = Text (city["n"]), ["sid"] = Int (city["sid"]), ["x"] = Int (city["x"]), ["y"] = Int (city["y"]), ["kid"] = Int (city["kid"]) });
				foreach (JsonNode resource in city["resources"].AsArray ()) {
					resource["v"] = ResourceValue (resource.AsObject ());
					resource["at"] = Now;
				}

				Upkeep (city.AsObject ());

				session.Send (CityEvent ("rss.upd", cityId, "rss", city["resources"].AsArray ()));
				session.Send (CityEvent ("bld.add", cityId, "bld", city["buildings"].AsArray ()));
				session.Send (CityEvent ("unt.upd", cityId, "unt", city["units"].AsArray ()));
				session.Send (CityEvent ("wll.upd", cityId, "unt", city["hidden"].AsArray ()));
				session.Send (CityEvent ("lzr.add", cityId, "unt", city["wounded"].AsArray ()));
				if (city["boostSkin"] != null) {
					session.Send (SkinEvent (cityId, city["boostSkin"].AsObject ()));
				}

				if (city["fallen"] != null) {
					session.Send (CityEvent ("rcv.add", cityId, "unt", city["fallen"].AsArray ()));
				}
				if (city["defence"] is JsonArray defence) {
					session.Send (CityEvent ("def.add", cityId, "def", defence));
				}
				if (city["phn"] != null) {
					// The city's phantom: where it stands for a battle's time in another kingdom (x, y, kid, ct the battle's type).
					session.Send (new JsonObject { ["e"] = "phn.upd", ["phn"] = city["phn"].DeepClone () });
				}
				session.Send (new JsonObject { ["e"] = "her.add", ["cid"] = cityId, ["her"] = city["hero"].DeepClone () });
				session.Send (SetPointsEvent (cityId, city["hero"]));
			}

			foreach (QueueTimer timer in _timers) {
				if (timer.Prefix != "tsc") {
					session.Send (QueueEvent (timer, "add"));
				}
			}

			SendTasks (session);
			session.Send (new JsonObject { ["e"] = "blk.add", ["blk"] = _state["blacklist"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "cnt.add", ["cnt"] = _state["contacts"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "qsc.add", ["qsc"] = _state["quests"]["completed"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "qsd.add", ["qsd"] = _state["quests"]["closed"].DeepClone () });
			session.Send (MailCounters ());
			SendAccount (session);
			session.Send (LinkState ());
			SendAlliance (session);
			SendEvents (session);
			SendUnitsImproves (session);
			DropLater (session);
			SendEquipment (session);
			SendAssaultCount (session);
			SendThroneWinners (session);

			session.Send (new JsonObject { ["e"] = "gam.stt" });
		}

		#endregion

		#region Helpers

		private static void Ack (Session session, string command)
		{
			session.Send (new JsonObject { ["e"] = command });
		}

		private static void Error (Session session, int code)
		{
			session.Send (new JsonObject { ["e"] = "act.err", ["eid"] = code });
		}

		private static JsonObject CityEvent (string name, int cityId, string key, JsonArray list)
		{
			return new JsonObject { ["e"] = name, ["cid"] = cityId, [key] = list.DeepClone () };
		}

		private static JsonObject Event (string name, string key, params JsonNode[] entries)
		{
			var list = new JsonArray ();
			foreach (JsonNode entry in entries) {
				list.Add (entry.DeepClone ());
			}

			return new JsonObject { ["e"] = name, [key] = list };
		}

		private JsonObject City (int cityId)
		{
			foreach (JsonNode city in _state["cities"].AsArray ()) {
				if (Int (city["cid"]) == cityId) {
					return city.AsObject ();
				}
			}

			return null;
		}

		/// <summary>The entry of a list whose field equals the value, compared as text so numbers and numeric strings match.</summary>
		private static JsonObject Find (JsonArray list, string field, JsonNode value)
		{
			string wanted = Text (value);
			foreach (JsonNode entry in list) {
				if (Text (entry[field]) == wanted) {
					return entry.AsObject ();
				}
			}

			return null;
		}

		/// <summary>
		/// A resource's value now: it changes by its gain per second since "at" (net of the units' upkeep, so it may fall, to
		/// 0 at the least), growing up to its capacity.
		/// </summary>
		private static double ResourceValue (JsonObject resource)
		{
			double value = Number (resource["v"]);
			double capacity = Number (resource["c"]);
			double gain = Number (resource["g"]);
			if (resource["at"] == null || value >= capacity && gain >= 0) {
				return value;
			}

			value = Math.Max (0, value + gain * (Now - Long (resource["at"])));
			return gain > 0 ? Math.Min (capacity, value) : value;
		}

		private string NextKey ()
		{
			return (++_nextKey).ToString ();
		}

		#endregion
	}
}
