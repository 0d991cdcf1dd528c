/*
 * Exposes one side's party in a battle report, each property reading its own key from the node,
 * with units, boosts, effects and presents parsed as ArrayData lists.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

namespace Data
{
	public class BattlePartyData : BaseData
	{
		public BattlePartyData(SimpleJson.JSONNode data) : base(data)
		{
		}

		public int Type
		{
			get { return GetCachedInt("pid"); }
		}

		public string MarchKey
		{
			get { return GetCachedString("mkk"); }
		}

		public UserData User
		{
			get { return GetCached<UserData>("usr"); }
		}

		public int ReceivePower
		{
			get { return GetCachedInt("pwr"); }
		}

		public int ReceiveXp
		{
			get { return GetCachedInt("xp"); }
		}

		public int WallDefence
		{
			get { return GetCachedInt("w"); }
		}

		public ArrayData<BattleUnitData> Units
		{
			get { return GetCached<ArrayData<BattleUnitData>>("unt"); }
		}

		public ArrayData<BoostData> Boosts
		{
			get { return GetCached<ArrayData<BoostData>>("bst"); }
		}

		public BattleBonusesData Bonuses
		{
			get { return GetCached<BattleBonusesData>("bns"); }
		}

		public List<EffectBonusData> Effects
		{
			get { return GetCached<ArrayData<EffectBonusData>>("eft").List; }
		}

		public ArrayData<PresentData> Presents
		{
			get { return GetCached<ArrayData<PresentData>>("prs"); }
		}

		public int MembersCount
		{
			get { return GetCachedInt("mc"); }
		}

		public HeroData Hero
		{
			get
			{
				// The hero's Fraction is overwritten from the party's user on every read, or set
				// to 0 when the party has no user.
				var hero = GetCached<HeroData>("her");
				if (hero != null) hero.Fraction = User != null ? User.Fraction : 0;
                return hero;
            }
		}

        public CounselorData Counselor
		{
			get { return GetCached<CounselorData>("csl"); }
		}

		public BattleAce Ace
		{
			get { return GetCached<BattleAce>("ace"); }
		}

        /// <summary>
        /// True as soon as any unit is suitable for the given battle; a party with no units is
        /// never suitable.
        /// </summary>
        public bool IsSuitable(BattleMailData battle)
        {
            foreach (var unit in Units.List)
            {
                if (unit.IsSuitable(battle)) return true;
            }
            return false;
        }
	}
}
