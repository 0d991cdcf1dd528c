/*
 * Parses a battle report: the main attacker and defender come from "atc" and "def", while extra
 * parties come from the "ats" and "rnf" arrays. Each extra party is stored twice, once as parsed
 * and once in a filtered list that keeps only parties with units suited to this battle's Type,
 * paired with the party's position in the source array. AllAttackers and AllDefenders chain the
 * main party, tagged -1, before the filtered ones, and the lookup methods search those sequences
 * by user id to pick the parties shown for the current user.
 */
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class BattleMailData : BaseData
	{
		public readonly List<BattlePartyData> Reinforces = new List<BattlePartyData>();
		public readonly List<KeyValuePair<BattlePartyData, int>> ReinforcesFiltered = new List<KeyValuePair<BattlePartyData, int>>();

		public readonly List<BattlePartyData> Attackers = new List<BattlePartyData>();
		public readonly List<KeyValuePair<BattlePartyData /*Attacker, negative - is attacker owner*/, int>> AttackersFiltered = new List<KeyValuePair<BattlePartyData, int>>();

		public BattleMailData(SimpleJson.JSONNode data) : base(data)
		{
			var reinforces = data["rnf"].AsArray;
			if (reinforces != null)
			{
				for (int i = 0; i < reinforces.Count; i++)
				{
					var item = reinforces[i];
					var party = new BattlePartyData(item["prt"]);
					Reinforces.Add(party);
                    // A second BattlePartyData is parsed from the same node and handed to
                    // AddFilteredParty, which prunes that instance's units; Type is readable here
                    // because base(data) has already run.
                    AddFilteredParty(i, new BattlePartyData(item["prt"]), ReinforcesFiltered);
				}
			}

			var attackers = data["ats"].AsArray;
			if (attackers != null)
			{
				for (int i = 0; i < attackers.Count; i++)
				{
					var item = attackers[i];
					var party = new BattlePartyData(item["prt"]);
					Attackers.Add(party);
                    AddFilteredParty(i, new BattlePartyData(item["prt"]), AttackersFiltered);
				}
			}
		}

		public BattleMailType Type
		{
			get { return (BattleMailType)GetCachedInt("bid"); }
		}

		public BattleResultType ResultType
		{
			get { return (BattleResultType)GetCachedInt("rid"); }
		}

		public UserData User
		{
			get { return GetCached<UserData>("usr"); }
		}

		public BattlePartyData Attacker
		{
			get { return GetCached<BattlePartyData>("atc");}
		}

		public bool HasAllAttackersUnits
		{
			get { return Contains("asunt"); }
		}

		public List<BattleUnitData> AllAttackersUnits
		{
			get { return GetCached<ArrayData<BattleUnitData>>("asunt").List; }
		}

		public int AttackersCount
		{
			get { return GetCachedInt("apc"); }
		}

		public BattlePartyData Defender
		{
			get { return GetCached<BattlePartyData>("def"); }
		}

		public bool HasAllDefendersUnits
		{
			get { return Contains("dsunt"); }
		}

		public List<BattleUnitData> AllDefendersUnits
		{
			get { return GetCached<ArrayData<BattleUnitData>>("dsunt").List; }
		}

		public int DefendersCount
		{
			get { return GetCachedInt("dpc"); }
		}

		public BattleResourceData Resources
		{
			get { return GetCached<BattleResourceData>("rss"); }
		}

        /// <summary>
        /// Removes units that are not suitable for this battle's Type, walking backwards so
        /// RemoveAt does not shift unvisited indices, and adds the party with its source index only
        /// if a unit is left. Example: three attackers where the second keeps no units yield (p0,
        /// 0) and (p2, 2).
        /// </summary>
        private void AddFilteredParty(int index, BattlePartyData party, List<KeyValuePair<BattlePartyData, int>> partiesList)
        {
            var partyUnits = party.Units.List;
            for (int i = partyUnits.Count - 1; i >= 0; i--)
            {
                if (!partyUnits[i].IsSuitable(Type)) partyUnits.RemoveAt(i);
            }
            if (partyUnits.Count > 0)
            {
                partiesList.Add(new KeyValuePair<BattlePartyData, int>(party, index));
            }
        }

        public IEnumerable<KeyValuePair<BattlePartyData, int>> AllAttackers
        {
            get
            {
                // The main attacker is yielded first with index -1 and is skipped when absent.
                if (Attacker != null) yield return new KeyValuePair<BattlePartyData, int>(Attacker, -1);
                foreach (var kv in AttackersFiltered) yield return kv;
            }
        }

        public IEnumerable<KeyValuePair<BattlePartyData, int>> AllDefenders
        {
            get
            {
                // Same pattern as AllAttackers: the main defender is tagged -1, followed by
                // filtered reinforcements with their "rnf" indices.
                if (Defender != null) yield return new KeyValuePair<BattlePartyData, int>(Defender, -1);
                foreach (var kv in ReinforcesFiltered) yield return kv;
            }
        }

        public IEnumerable<KeyValuePair<BattlePartyData /*Attacker, negative - is attacker owner*/, int>> GetAttackersByUserId(int userId)
        {
            foreach (var attacker in AllAttackers)
            {
                // A null user throws here.
                if (attacker.Key.User.Id == userId) yield return attacker;
            }
        }

        public IEnumerable<KeyValuePair<BattlePartyData, int>> GetDefendersByUserId(int userId)
        {
            foreach (var defender in AllDefenders)
            {
                if (defender.Key.User.Id == userId) yield return defender;
            }
        }

        /// <summary>
        /// Returns the first matching party, so the main attacker wins over filtered attackers of
        /// the same user; null when none match.
        /// </summary>
        public BattlePartyData GetAttackerByUserId(int userId)
        {
            foreach (var kv in AllAttackers)
            {
                if (kv.Key.User.Id == userId) return kv.Key;
            }
            return null;
        }

        public BattlePartyData GetDefenderByUserId(int userId)
        {
            foreach (var kv in AllDefenders)
            {
                if (kv.Key.User.Id == userId) return kv.Key;
            }
            return null;
        }

        /// <summary>
        /// Prefers the current player's parties on the chosen side; if the player has none there,
        /// falls back to every party belonging to the main attacker's or defender's user. The
        /// result is a new list, empty when nothing matches or the main party is absent.
        /// </summary>
        public List<KeyValuePair<BattlePartyData, int>> GetCurrentUserVisibleParties(bool attacker)
        {
            List<KeyValuePair<BattlePartyData, int>> list;
            if (attacker)
            {
                list = GetAttackersByUserId(CoreBase.Game.User.Id).ToList();
                if (list.Count == 0 && Attacker != null) list = GetAttackersByUserId(Attacker.User.Id).ToList();
            }
            else
            {
                list = GetDefendersByUserId(CoreBase.Game.User.Id).ToList();
                if (list.Count == 0 && Defender != null) list = GetDefendersByUserId(Defender.User.Id).ToList();
            }
            return list;
        }
    }
}
