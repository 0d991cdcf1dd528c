/*
 * Represents a group of troops in a city, either reinforcements or defenders, depending on the
 * flag passed in with the city id. Units are parsed from "unt" at construction and on each Update.
 * Each unit, and the hero, gets a faction: the player's own when IsReinforce is true, otherwise
 * that of the user under "usr", or 0 when there is none. The unit counts are sums over Units, and
 * the key field used depends on IsReinforce.
 */
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
	public class ReinforceData : BaseData
	{
		public readonly List<BattleUnitData> Units = new List<BattleUnitData>();

		public ReinforceData(JSONNode data, bool isReinforce, int cityId) : base(data)
		{
			IsReinforce = isReinforce;
			CityId = cityId;
			UpdateUnits();
		}

		public bool IsReinforce
		{
			get;
			private set;
		}

		public bool IsAssaultTeam
		{
			get
			{
				return _data.ContainsKey("asid");
			}
		}

		public string AssaultId
		{
			get
			{
				return GetCachedString("asid");
			}
		}

		public int CityId
		{
			get;
			private set;
		}

		public string Key
		{
			get
			{
				// Reinforcements are keyed by "rkk" and defence groups by "dkk".
				return GetCachedString(IsReinforce ? "rkk" : "dkk");
			}
		}

		public string ReinforceId
		{
			get
			{
				return GetCachedString("rid");
			}
		}

		public string AssaultMarchId
		{
			get
			{
				return GetCachedString("mid");
			}
		}

		public UserData User
		{
			get
			{
				return GetCached<UserData>("usr");
			}
		}

		/// <summary>
		/// Sums Total over every unit, so units with totals 100 and 50 give 150. SurvivedUnitCount
		/// sums Survived in the same way.
		/// </summary>
		public long UnitCount
		{
			get
			{
				long count = 0;
				for(int i = 0; i < Units.Count; i++)
				{
					count += Units[i].Total;
				}
				return count;
			}
		}

		public long SurvivedUnitCount
		{
			get
			{
				long count = 0;
				for(int i = 0; i < Units.Count; i++)
				{
					count += Units[i].Survived;
				}
				return count;
			}
		}

		public bool HasHero
		{
			get
			{
				// An explicit "h" flag wins; without it, the presence of a hero record decides.
				// HasCounselor follows the same rule with "hcs".
				if (Contains("h"))
				{
					return GetCachedBool("h");
				}
				else
				{
					return Hero != null;
				}
			}
		}

		public HeroData Hero
		{
			get
			{
				HeroData hero = GetCached<HeroData>("her");
				if (hero != null)
				{
					// The faction is written on every read, onto the object GetCached returns.
					hero.Fraction = IsReinforce ? CoreBase.Game.User.Fraction : (User != null) ? User.Fraction : 0;
				}
				return hero;
			}
		}

		public int FantomId
		{
			get
			{
				return GetCachedInt("fid");
			}
		}

		public bool HasCounselor
		{
			get
			{
				if (Contains("hcs"))
				{
					return GetCachedBool("hcs");
				}
				else
				{
					return Counselor != null;
				}
			}
		}

		public CounselorData Counselor
		{
			get
			{
				return GetCached<CounselorData>("csl");
			}
		}

		public override void Update(BaseData data)
		{
			base.Update(data);
			UpdateUnits();
		}

		private void UpdateUnits()
		{
			// If an update has no "unt" or it is not an array, the existing Units are kept rather
			// than cleared.
			if (!_data.ContainsKey("unt"))
			{
				return;
			}
			JSONArray units = _data["unt"].AsArray;
			if (units == null)
			{
				return;
			}
			// Cleared only once a valid array has been found, so the new list fully replaces the
			// old one.
			Units.Clear();
			for(int i = 0; i < units.Count; i++)
			{
				BattleUnitData data = new BattleUnitData(units[i]);
				data.Fraction = IsReinforce ? CoreBase.Game.User.Fraction : (User != null) ? User.Fraction : 0;
				Units.Add(data);
			}
		}
	}
}
