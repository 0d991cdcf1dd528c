/*
 * Models one map location on top of LocationDataBase, which supplies Type and Point. The
 * constructor maps an unknown type to EMPTY_SPOT, indexes timed boosts by BoostType and collects
 * monster names and descriptions keyed by each entry's "l" field; the other properties read their
 * keys from the node on access. Time-left properties subtract ServerTime from server timestamps,
 * and GetEmpty and GetDemo build locations from hand-written JSON for a given point.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class LocationData : LocationDataBase
	{
		private Point _allianceCityPoint;
		public Dictionary<BoostType, LocationBoostData> Boosts;

		public LocationData(JSONNode data) : this(data, DateTime.Now)
		{
		}

		public readonly Dictionary<string, string> MonsterLocationNames = new Dictionary<string, string>();
		public readonly Dictionary<string, string> MonsterLocationDescription = new Dictionary<string, string>();

		public LocationData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
		{
			// Any lid that is not a LocationType member becomes EMPTY_SPOT, so later checks on
			// Type see only defined values.
			if (!Enum.IsDefined(typeof (LocationType), Type)) Type = LocationType.EMPTY_SPOT;

			Boosts = new Dictionary<BoostType, LocationBoostData>(EnumComparer.BoostType);
			if (data.ContainsKey("bst"))
			{
				var boostArray = data["bst"].AsArray;
				for (int i = 0; i < boostArray.Count; i++)
				{
					var boost = new LocationBoostData(boostArray[i], receiveTime);
					// Boosts is never null after construction; a second boost of the same type
					// replaces the first.
					Boosts[boost.Id] = boost;
				}
			}

			if (data.ContainsKey("nam"))
			{
				var namesArray = data["nam"].AsArray;
				if (namesArray != null)
				{
					foreach (var nodeName in namesArray)
					{
						// Entries are keyed by the "l" text with "t" as the value; a repeated key
						// keeps the last one.
						MonsterLocationNames[nodeName["l"]] =
							nodeName["t"];
					}
				}
			}
			if (data.ContainsKey("des"))
			{
				var descArray = data["des"].AsArray;
				if (descArray != null)
				{
					foreach (var nodedesc in descArray)
					{
						MonsterLocationDescription[nodedesc["l"]] =
							nodedesc["t"];
					}
				}
			}

		}

		public bool IsWonder
		{
			// True only for the location at (256, 512); the kingdom id is not compared.
			get { return GetCachedInt("lx") == 256 && GetCachedInt("ly") == 512; }
		}

		public bool IsMonsterLair
		{
			get { return Type == LocationType.MONSTER_LAIR_1 || Type == LocationType.MONSTER_LAIR_2 || Type == LocationType.MONSTER_LAIR_3 || Type == LocationType.MONSTER_LAIR_4 || Type == LocationType.MONSTER_LAIR_5 || Type == LocationType.MONSTER_LAIR_6; }
        }

		public string Name
		{
			get { return GetCachedString("ln"); }
		}

		public UserData User
		{
			get { return GetCached<UserData>("usr"); }
		}

		public override int CityId
		{
			get { return GetCachedInt("cid"); }
			// Assignments through the overridden CityId are dropped; the value always comes from
			// "cid".
			set { }
		}

		public int KingdomId
		{
			get { return GetCachedInt("kid"); }
		}

		public AllianceCityData AllianceCity
		{
			get { return GetCached<AllianceCityData>("cty");}
		}

		public Point AllianceCityPoint
		{
			get
			{
				// Built once from "cx", "cy" and "kid" on first read and returned as the same
				// Point afterwards.
				if (_allianceCityPoint == null)
				{
					_allianceCityPoint = new Point(GetCachedInt("cx"),
						GetCachedInt("cy"),
						GetCachedInt("kid"));
				}
				return _allianceCityPoint;
			}
		}

		public string MarchKey
		{
			get { return GetCachedString("mkk"); }
		}

		public DignityId DignityId
		{
			get { return (DignityId) GetCachedInt("did"); }
		}

		public int DignityEndTime
		{
            get
            {
                return GetCachedInt("dt");
            }
		}

		public int DignityLeftTime
		{
			// Example: dt 1000 at server time 900 gives 100; a negative dt gives 0; dt 800 at
			// server time 900 gives -100.
			get { return DignityEndTime < 0 ? 0 : DignityEndTime - ServerTime; }
		}

        public int GoldMineKbEndTime
        {
            get
            {
                return GetCachedInt("dts");
            }
        }

        public int GoldMineKbLeftTime
        {
            // Same rule as DignityLeftTime, applied to "dts".
            get { return GoldMineKbEndTime < 0 ? 0 : GoldMineKbEndTime - ServerTime; }
        }

        public float MiningDuration
		{
			get { return GetCachedFloat("md"); }
		}

		public float MiningSpeed
		{
			get { return GetCachedFloat("ms"); }
		}

		public int ResourceQuantity
		{
			get { return GetCachedInt("rq"); }
		}

		public DateTime MiningStartTime
		{
			get
			{
				var startTime = GetCachedString("mt");
				// An empty or missing "mt" gives default(DateTime); otherwise DateTime.Parse reads
				// the text and throws if it is not a date.
				return !string.IsNullOrEmpty(startTime) ? DateTime.Parse(startTime) : new DateTime();
			}
		}

        public bool InFire
		{
			// Burning while the server time is still before the "ft" timestamp.
			get { return ServerTime < GetCachedInt("ft"); }
		}

		public int CitySkinId
		{
			get { return GetCachedInt("sid"); }
		}

		public int SkinTimeSeconds
		{
			// Seconds until "st"; negative once that time has passed.
			get { return GetCachedInt("st") - ServerTime; }
		}

		public int Level
		{
			// Prefers "lv" and falls back to "ll" when "lv" is absent.
			get { return GetCachedInt(Contains("lv") ? "lv" : "ll"); }
		}

		public int Key
		{
			get { return GetCachedInt("lkk"); }
		}

		public int RestoreTime
		{
			get { return GetCachedInt("rt"); }
		}

		public int SubType
		{
			get { return GetCachedInt("sb"); }
		}

		public WonderLocationState WonderState
		{
			// Shares the "sid" key with CitySkinId, so which meaning applies depends on the
			// location type.
			get { return (WonderLocationState)GetCachedInt("sid"); }
		}

		public int StateTimeSeconds
		{
			get { return GetCachedInt("sts") - ServerTime; }
		}

		public int MonsterId
		{
			get { return GetCachedInt("mid"); }
		}

		public double MonsterHealth
		{
			get { return GetCachedDouble("h"); }
		}

		public int MonsterTimeId
		{
			get { return GetCachedInt("eid"); }
		}

		public ArrayData<PresentData> MonsterPresents
		{
			get { return GetCached<ArrayData<PresentData>>("prs"); }
		}

		public string LairModel
		{
			// Reads the raw node through _data instead of the GetCached helpers.
			get { return _data["lm"].Value; }
		}

		public string LairPreview
		{
			get { return _data["lp"].Value; }
		}

		public LocationKind LocationKind
		{
			get { return (LocationKind)GetCachedInt("mlk"); }
		}

		public bool IsHeroMonster
		{
			get { return Type == LocationType.SUB_HERO && LocationKind == LocationKind.LocationKindHeroMonster; }
        }

		public bool IsCounselorMonster
		{
			get { return Type == LocationType.SUB_HERO && LocationKind == LocationKind.LocationKindCounselorMonster; }
        }

        public double ThroneStateChangeTime
        {
            // Elapsed time since "stc", as ServerTime minus that stamp; ThroneOwnerChangeTime does
            // the same with "ocs".
            get { return ServerTime - GetCachedDouble("stc"); }
        }

        public double ThroneOwnerChangeTime
        {
            get { return ServerTime - GetCachedDouble("ocs"); }
        }

        public override string ToString()
		{
			return $"{Type} lvl {Level} ({Point})";
		}

		public static LocationData GetEmpty(Point point)
		{
			// Produces a location of lid 1 at the point, with Z used as the kingdom id and every
			// value given as a JSON string; it has no boosts or names.
			return new LocationData(
				JSON.Parse(
					$"{{\"lid\":\"1\", \"lx\":\"{point.X}\", \"ly\":\"{point.Y}\", \"kid\":\"{point.Z}\"}}"), DateTime.Now);
		}

		public static LocationData GetDemo(Point point)
		{
			// Like GetEmpty but with lid 7, level 1 and fixed mining and monster fields.
			return new LocationData(
				JSON.Parse(
					$"{{\"lid\":\"7\", \"lx\":\"{point.X}\", \"ly\":\"{point.Y}\", \"kid\":\"{point.Z}\", \"lv\":\"1\", " +
					"\"md\":\"0\", \"mt\":\"0001-01-01T00:00:00Z\", \"ms\":\"0.0\", \"rq\":\"54000.0\", " +
					"\"mid\":\"00000000-0000-0000-0000-000000000000\"}"), DateTime.Now);
		}
	}
}
