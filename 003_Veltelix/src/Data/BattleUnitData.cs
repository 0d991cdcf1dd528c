/*
 * Describes one unit type's battle tally. Counts (total, lost, survived, recovered) and base stats
 * come from the JSON node. The unit's dictionary entry is resolved lazily from the game dictionary
 * and cached. IsSuitable then compares that entry's type with a battle's type to decide whether
 * the unit belongs in that battle's listing.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    public class BattleUnitData : BaseData, IUnitData
    {
        /// <summary>
        /// Holds the dictionary entry after its first successful lookup; stays null until then.
        /// </summary>
        DictionaryInfo.Unit _unit;

        public BattleUnitData(JSONNode data) : base(data)
        {
        }

        public UnitId Id
        {
            get { return (UnitId) GetCachedInt("uid"); }
        }

        public long Total
        {
            get { return GetCachedLong("t"); }
        }

        public long Lost
        {
            get { return GetCachedLong("d"); }
        }

        public long Survived
        {
            get { return GetCachedLong("s"); }
        }

        public long Recovered
        {
            get { return GetCachedLong("r"); }
        }

        /// <summary>
        /// Plain settable value, not read from the JSON node; whoever builds the object must assign
        /// it.
        /// </summary>
        public int Fraction { get; set; }

        public double Attack
        {
            get { return GetCachedDouble("ba"); }
        }

        public double Defence
        {
            get { return GetCachedDouble("bd"); }
        }

        public double Health
        {
            get { return GetCachedDouble("bh"); }
        }

        public DictionaryInfo.Unit Unit
        {
            get
            {
                // Only a non-null result is reused, so a failed lookup is retried on the next
                // access.
                if (_unit != null) return _unit;
                // UnitId.Default means no unit id, so it returns null without touching the
                // dictionary.
                if (Id != UnitId.Default)
                    return
                        _unit =
                            CoreBase.Game.Dictionary.Units.ContainsKey(Id) ? CoreBase.Game.Dictionary.Units[Id] : null;
                return null;
            }
        }

        public bool IsSuitable(BattleMailData battle)
        {
            // With no battle given, every unit counts as suitable.
            if (battle == null)
                return true;
            return IsSuitable(battle.Type);
        }

        public bool IsSuitable(BattleMailType type)
        {
            bool forSiege = type == BattleMailType.Siege || type == BattleMailType.Assault;
            bool unitToSiege = Unit != null && Unit.Type == UnitType.Siege;
            // Suitable when both sides agree: siege units go with Siege or Assault battles, and
            // other units with all other types. For example, a Siege battle with a non-siege unit
            // gives true == false, so false. A unit missing from the dictionary counts as
            // non-siege.
            return forSiege == unitToSiege;
        }
    }
}
