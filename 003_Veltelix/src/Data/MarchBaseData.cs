/*
 * Abstract base for marches shown with timers. It decodes type, assault info, counselor flag,
 * presents and the party object from the node. Subclasses supply hero, location, user and unit
 * list, and the unit totals are summed from that list. Party returns null when "prt" is absent,
 * and Counselor dereferences it.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
    public abstract class MarchBaseData : TimerData
    {
        protected MarchBaseData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public MarchType Type
        {
            get { return (MarchType) GetCachedInt("mid"); }
        }

        public bool IsAssault
        {
            // Assault is signalled by an "asid" key, but a march heading home is not counted as
            // one. The base Direction is Go, so only overrides can make this false while "asid"
            // exists.
            get { return _data.ContainsKey("asid") && Direction != MarchDirection.Home; }
        }

        public string AssaultId
        {
            get { return GetCachedString("asid"); }
        }

        public string LairPreview
        {
            // Reads the raw "lp" string directly, bypassing the cache.
            get { return _data["lp"].Value; }
        }

        public virtual MarchDirection Direction
        {
            // Default direction for subclasses that do not track it.
            get { return MarchDirection.Go; }
        }

        public virtual bool HasCounselor
        {
            get { return GetCachedBool("csl"); }
        }

        public virtual CounselorData Counselor
        {
            // Dereferences Party, so it needs a "prt" node present.
            get { return Party.Counselor; }
        }

        public int AssaultOwnerId
        {
            get
            {
                // Without a "src" object the owner id is 0.
                if (_data.ContainsKey("src"))
                {
                    JSONClass src = _data["src"].AsObject;
                    return src["uid"].AsInt;
                }
                return 0;
            }
        }

        public ArrayData<PresentData> Presents
        {
            get{ return GetCached<ArrayData<PresentData>>("prs"); }
        }

        public BattlePartyData Party
        {
            get
            {
                // Checks the key first so a missing party gives null instead of whatever GetCached
                // returns for an absent key.
                if(_data.ContainsKey("prt"))
                    return GetCached<BattlePartyData>("prt");
                return null;
            }
        }

        public abstract bool HasHero { get; }
        public abstract int FantomId { get; }
        public abstract HeroData Hero { get; }
        public abstract LocationData Location { get; }
        public abstract UserData User { get; }

        public long UnitCount
        {
            get
            {
                long count = 0;
                // A null unit list counts as zero units.
                if(UnitList!=null)
                    UnitList.ForEach(u => count += u.Total);
                return count;
            }
        }

        public long SurvivedUnitCount
        {
            get
            {
                long count = 0;
                if (UnitList != null)
                    UnitList.ForEach(u => count += u.Survived);
                return count;
            }
        }

        public abstract List<BattleUnitData> UnitList { get; }
    }
}
