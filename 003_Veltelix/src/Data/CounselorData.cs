/*
 * Holds a counselor's server state and keeps derived lookups in step with it. The constructor and
 * Update both call UpdateData, which rebuilds skill levels, armor by slot and opened slots from
 * the raw JSON and resets the local spell power from the server value. The spell power fields have
 * public setters, so other code can advance them between updates; the next update overwrites them.
 * SpellPowerMax either computes a maximum from dictionary and bonus data or falls back to the
 * server's "spm".
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;
using DictionaryInfo;

// ReSharper disable ArrangeAccessorOwnerBody
namespace Data
{
    public class CounselorData : BaseData, IHumanData
    {
        /// <summary>
        /// Maps skill id ("sid") to its level ("l"). It is rebuilt whenever an update carries
        /// "skl".
        /// </summary>
        public readonly Dictionary<int, int> Skills = new Dictionary<int, int>();
        /// <summary>
        /// Armor keyed by slot id. A later armor with the same slot replaces an earlier one.
        /// </summary>
        public readonly Dictionary<int, ArmorData> ArmorInSlots = new Dictionary<int, ArmorData>();
        public readonly HashSet<int> OpenedSlots = new HashSet<int>();

        public CounselorData(SimpleJson.JSONNode data) : base(data)
        {
            UpdateData();
        }

        public int Id
        {
            get { return GetCachedInt("id"); }
        }

        public int Level
        {
            get { return GetCachedInt("l"); }
        }

        public int Xp
        {
            get { return GetCachedInt("x"); }
        }

        public int ReceiveXp
        {
            get { return GetCachedInt("rx"); }
        }

        public CounselorQuality Quality
        {
            get { return (CounselorQuality)GetCachedInt("q"); }
        }

        public int SkillPoints
        {
            get { return GetCachedInt("sk"); }
        }

        public int ServerSpellPower
        {
            get { return GetCachedInt("sp"); }
        }

        public long ServerSpellPowerTime
        {
            get { return GetCachedLong("spt"); }
        }

        public ArrayData<ArmorData> Armors
        {
            get { return GetCached<ArrayData<ArmorData>>("arm"); }
        }

        public HeroMonsterLastAttack MonsterLastAttack
        {
            get { return GetCached<HeroMonsterLastAttack>("mlt"); }
        }

        public float SpellPowerFloat { get; set; }
        public double SpellPowerDouble { get; set; }

        /// <summary>
        /// Truncates toward zero, so 7.9 reads as 7.
        /// </summary>
        public int SpellPower
        {
            get { return (int) SpellPowerDouble; }
        }

        public float SpellPowerRestoreTime { get; set; }

        public string Name
        {
            get { return CoreBase.Game.Dictionary.Counselors[Id].Name; }
        }

        public int SpellPowerMax
        {
            get
            {
                // The computed branch runs only when a game and dictionary exist and this instance
                // is not the current city's active counselor. Otherwise the server's "spm" value
                // is returned.
                if (CoreBase.Game != null && CoreBase.Game.Dictionary != null && CoreBase.Game.User.CurrentCity.ActiveCounselor != this)
                {
                    // Макс заряд заклинания
                    int spellPowerMax = CoreBase.Game.Dictionary.Counselors[Id].MaxSpellPower;
                    
                    // Бонус от исследований
                    float userResearchBonus = DataHelper.GetUserResearchValuesSum(ResearchType.BoostSpellPower, ResearchType.SpellPowerRestoreRate);

                    // Бонус от эффекта
                    double totalEffectBonus = DataHelper.GetAllEffectsBonusValue<HumanEffect>(
                            EffectBonusType.CounselorSpellPowerBoost,
                            EffectRole.Passive,
                            this,
                            h => h.HumanType == HeroType.Hero
                        );
                    
                    // Бонус скина
                    float citySkinBonus = DataHelper.GetCitySkinBoost(BoostType.CalendarCounselorPower);
                    
                    float leaderBonus = DataHelper.GetAllianceCityBoostValue(BoostType.LeaderAbility, true);

                    // Bonuses are added, not multiplied, and the sum is truncated. For example, a
                    // base of 100 with 10.5 from research, 5 from effects, 0 from the skin and 2
                    // from leadership gives 117.5, which is returned as 117.
                    return (int) (spellPowerMax + userResearchBonus + totalEffectBonus + citySkinBonus + leaderBonus);
                }

                return GetCachedInt("spm");
            }
        }

        #region Update

        /// <summary>Обновляет данные</summary>
        /// <param name="data">Данные</param>
        public override void Update(BaseData data)
        {
            // base.Update runs first, so UpdateData and the cached getters it uses read the data
            // just applied.
            base.Update(data);
            UpdateData();
        }

        /// <summary>Обновляет данные</summary>
        private void UpdateData()
        {
            // Each collection is cleared and rebuilt only when its key is present. An update
            // without "skl", "arm" or "slt" keeps the previous entries.
            SimpleJson.JSONArray skills = _data.ContainsKey("skl") ? GetJsonNode("skl").AsArray : null;
            if (skills != null)
            {
                Skills.Clear();
                foreach (SimpleJson.JSONNode skill in skills)
                {
                    Skills[skill["sid"].AsInt] = skill["l"].AsInt;
                }
            }

            if (_data.ContainsKey("arm"))
            {
                ArmorInSlots.Clear();
                for (int i = 0; i < Armors.Count; i++)
                {
                    var armorData = Armors[i];
                    ArmorInSlots[armorData.SlotId] = armorData;
                }
            }

            SimpleJson.JSONArray openslots = _data.ContainsKey("slt") ? GetJsonNode("slt").AsArray : null;
            if (openslots != null)
            {
                OpenedSlots.Clear();
                for (int i = 0; i < openslots.Count; i++)
                {
                    OpenedSlots.Add(openslots[i]["sid"].AsInt);
                }
            }

            // Every update overwrites any locally advanced spell power and restore time with the
            // server's figures.
            SpellPowerFloat = ServerSpellPower;
            SpellPowerDouble = ServerSpellPower;
            SpellPowerRestoreTime = ServerSpellPowerTime;
        }   

        #endregion
    }
}
