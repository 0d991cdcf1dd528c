/*
 * A march owned by another player, seen through the shared march base. Most overrides delegate to
 * the party object from "prt": user, hero, phantom id and unit list. Location comes from "lcn" and
 * resources from "rss". The constructor eagerly builds the list of attacking parties from the
 * "ats" array.
 */
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
    public class ForeignMarchData : MarchBaseData
    {
        /// <summary>
        /// Filled once in the constructor and never rebuilt; it is empty when the node has no "ats"
        /// array.
        /// </summary>
        public List<BattlePartyData> AttakersList;

        public ForeignMarchData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
            JSONArray a = data.ContainsKey("ats") ? data["ats"].AsArray : null;
            // The list is created before the null check, so callers get an empty list rather than
            // null when "ats" is missing.
            AttakersList = new List<BattlePartyData>();
            if (a == null)
                return;
            foreach (JSONNode node in a)
            {
                // Each array element wraps the party under its own "prt" key, not the element
                // itself.
                BattlePartyData battlePartyData = new BattlePartyData(node["prt"]);
                AttakersList.Add(battlePartyData);
            }
        }

        public string Key
        {
            get { return GetCachedString("nkk"); }
        }

        /// <summary>
        /// The march's "nkk" key serves as the timer key.
        /// </summary>
        public override string TimerKey
        {
            get { return Key; }
        }

        public override UserData User
        {
            get { return Party.User; }
        }

        public override LocationData Location
        {
            get { return GetCached<LocationData>("lcn"); }
        }

        public ResourcesData ResourcesData
        {
            get
            {
                return GetCached<ResourcesData>("rss");
            }
        }

        public override bool HasHero
        {
            // The base Party returns null when "prt" is missing, and this and the other
            // Party-based overrides then dereference null.
            get { return Party.Hero != null; }
        }

        public override HeroData Hero
        {
            get { return Party.Hero; }
        }

        public override int FantomId
        {
            // Reads the phantom id from the hero, so it depends on a hero being present.
            get { return Hero.FantomId; }
        }

        public override List<BattleUnitData> UnitList
        {
            get { return Party.Units.List; }
        }

        /// <summary>
        /// Derived from the location's city id; the setter discards any value it is given.
        /// </summary>
        public override int CityId { get { return Location.CityId; } set { } }
    }
}
