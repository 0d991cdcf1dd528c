/*
 * Reads a defence summary mail that sums up many battles. It gives the reason code, the user,
 * totals of battles and of attackers and defenders, and the power lost on each side. It also gives
 * per-side unit tallies, a list of significant battles and presents. Each list getter fetches a
 * cached ArrayData for its key and returns its inner List.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
    public class DefenceSummaryMailData : BaseData
    {
        /// <summary>
        /// Extends a battle mail entry with its own timestamp so each significant battle can show
        /// when it happened.
        /// </summary>
        public class BattleData : BattleMailData
        {
            public BattleData(JSONNode data) : base(data)
            {
            }

            public uint Time
            {
                // Unix time in seconds from field "t"; Date converts it to local time through
                // Helper.UnixTimeToLocal.
                get { return GetCachedUInt("t"); }
            }

            public DateTime Date
            {
                get { return Helper.UnixTimeToLocal(Time); }
            }
        }

        public DefenceSummaryMailData(JSONNode data) : base(data)
        {
        }

        public DefenceSummaryMailReason Reason
        {
            get { return (DefenceSummaryMailReason) GetCachedInt("rid"); }
        }

        public UserData User { get { return GetCached<UserData>("usr"); } }

        public int BattlesCount
        {
            get { return GetCachedInt("bq"); }
        }

        public int AttackersCountSummary
        {
            get { return GetCachedInt("aq"); }
        }

        /// <summary>
        /// Despite the name pattern, this is read from "dq", a separate key from the attacker
        /// summary "aq".
        /// </summary>
        public int DefendersCountCurrent
        {
            get { return GetCachedInt("dq"); }
        }

        public double LostAttackersPower
        {
            get { return GetCachedDouble("ap"); }
        }

        public double LostDefendersPower
        {
            get { return GetCachedDouble("dp"); }
        }

        public List<BattleUnitData> AttackersUnits { get { return GetCached<ArrayData<BattleUnitData>>("aunt").List; } }

        public List<BattleUnitData> DefendersUnits { get { return GetCached<ArrayData<BattleUnitData>>("dunt").List; } }

        /// <summary>
        /// Entries of "sum" are decoded as BattleData, so each one gets the timestamp accessors
        /// above.
        /// </summary>
        public List<BattleData> SignificantBattles { get { return GetCached<ArrayData<BattleData>>("sum").List; } }

        public List<PresentData> Presents { get { return GetCached<ArrayData<PresentData>>("prs").List; } }
    }
}
