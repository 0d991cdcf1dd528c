/*
 * Holds a hero's server state and answers whether the hero and its fantom are free. The
 * constructor and Update both funnel into UpdateData, which refreshes the state (raising
 * HeroStateChangeEvent when it changes), rebuilds Skills and resets the spell power fields from
 * the server. Fantom answers prefer an attached FantomData over the raw "fid". Sets,
 * SelectedSetId, SetsPoints and Fraction are plain storage that this class never fills itself.
 */
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using DictionaryInfo;

namespace Data
{
    public class HeroData : BaseData, IHumanData
    {
        public readonly Dictionary<int, HeroSetData> Sets = new Dictionary<int, HeroSetData>();

        public readonly Dictionary<int, int> Skills = new Dictionary<int, int>();

        private IEnumerator _heroFantomTimerUpdateCoroutine;

        public HeroData(SimpleJson.JSONNode data) : base(data)
        {
            // When the incoming data lacks skills, the skills of the current city's hero are
            // copied in. This way a hero built from partial data keeps its skill list.
            if(data["skl"] == null && CoreBase.Game.User != null && CoreBase.Game.User.CurrentCity != null && CoreBase.Game.User.CurrentCity.Hero != null)
            {
                _data["skl"] = CoreBase.Game.User.CurrentCity.Hero._data["skl"];
            }
            // State starts at the default so that UpdateData has something to compare against. No
            // handler can be attached yet, so the change event does not fire during construction.
            State = default(HeroStateType);
            UpdateData();
        }

        public event ParameterHandler<HeroStateType> HeroStateChangeEvent;

        /// <summary>Имя</summary>    
        public string Name
        {
            get { return GetCachedString("n"); }
        }

        /// <summary>Пол</summary>    
        public HeroSexType Sex
        {
            get { return (HeroSexType)GetCachedInt("hid"); }
        }

        /// <summary>Id скина</summary>    
        public int SkinId
        {
            get { return GetCachedInt("sid"); }
        }

        /// <summary>Очки</summary>    
        public int FreePoints
        {
            get { return GetCachedInt("p"); }
        }

        public int FreePointsMonster
        {
            get { return GetCachedInt("pm"); }
        }

        /// <summary>Заряд заклинания</summary>
        public float ServerSpellPower
        {
            get { return GetCachedFloat("sp"); }
        }

        /// <summary>Максимальный заряд заклинания</summary>
        public int SpellPowerMax
        {
            get { return GetCachedInt("spm"); }
        }

        public long ServerSpellPowerTime
        {
            get { return GetCachedLong("spt"); }
        }

        public float SpellPowerFloat { get; set; }
        public double SpellPowerDouble { get; set; }
        public int SpellPower { get { return (int)SpellPowerDouble; } }
        public float SpellPowerRestoreTime { get; set; }

        /// <summary>Уровень</summary>    
        public int Level { get { return GetCachedInt("l"); } }

        /// <summary>Опыт</summary>
        public float Xp { get { return GetCachedFloat("x"); } }

        /// <summary>Состояние</summary>    
        public HeroStateType State { get; private set; }

        /// <summary>Id текущего фантома</summary>
        public int FantomId
        {
            // An attached FantomData wins; without one the server's "fid" is used. For example, a
            // null FantomData and "fid" 3 give 3.
            get { return FantomData == null ? ServerFantomId : FantomData.Id; }
        }

        /// <summary>Серверный Id текущего фантома</summary>
        public int ServerFantomId
        {
            get { return GetCachedInt("fid"); }
        }

        /// <summary>Состояние фантома</summary>    
        public HeroStateType FantomState
        {
            // Without FantomData the state is the enum default, and the two fantom times below are
            // 0.
            get { return FantomData == null ? default(HeroStateType) : FantomData.State; }
        }

        /// <summary>Осталось секунд до стабилизации фантома</summary>    
        public double FantomTime
        {
            get { return FantomData == null ? 0 : FantomData.RemainingTime; }
        }

        /// <summary>Общее время стабилизации данного фантома</summary>    
        public double FantomTotalTime
        {
            get { return FantomData == null ? 0: FantomData.TotalTime; }
        }

        /// <summary>Время, после истечения которого предопределённый фантом будет назначен в альтернативного</summary>    
        public int FantomExpiredTime
        {
            get { return GetCachedInt("fts"); }
        }

        /// <summary>Количество опыта, при следующей битве</summary>    
        public float ReceiveXp
        {
            get { return GetCachedFloat("rx"); }
        }

        /// <summary>Скрыта ли броня</summary>    
        public bool HideArmor
        {
            get { return GetCachedBool("arh"); }
        }

        public ArrayData<ArmorData> Armors
        {
            get { return GetCached<ArrayData<ArmorData>>("arm"); }
        }

        public HeroMonsterLastAttack HeroMonsterLastAttack
        {
            get { return GetCached<HeroMonsterLastAttack>("mlt"); }
        }

        public int SelectedSetId { get; set; }
        public int SetsPoints { get; set; }

        public FantomData FantomData { get; set; }

        public int Fraction { get; set; }

        #region Update

        /// <summary>Обновляет данные</summary>
        /// <param name="data">Данные</param>
        public override void Update(BaseData data)
        {
            base.Update(data);
            UpdateData();
        }

        /// <summary>Активирован ли фантом</summary>
        public bool FantomActivated()
        {
            // Any id above zero counts as activated, so 0 or a negative id means no fantom.
            return FantomId > 0;
        }

        /// <summary>Занят ли фантом?</summary>
        public bool FantomBusy()
        {
            return FantomState == HeroStateType.INTHEWAR;
        }

        /// <summary>Свободен ли фантом?</summary>
        public bool FantomAvailable()
        {
            // The fantom is offered only while the hero itself is busy. A hero in a non-Free state
            // with FantomId 3 and a fantom not INTHEWAR gives true. A Free hero gives false
            // whatever the fantom does.
            return HeroBusy() && FantomActivated() && !FantomBusy();
        }

        /// <summary>Занят ли герой?</summary>
        public bool HeroBusy()
        {
            return State != HeroStateType.Free;
        }

        /// <summary>Обновляет данные</summary>
        private void UpdateData()
        {
            // State comes from "tid". The event is raised only on an actual change, and after
            // State is already updated, so handlers read the new value.
            HeroStateType state = (HeroStateType)GetCachedInt("tid");
            if (State != state)
            {
                State = state;
                if (HeroStateChangeEvent != null)
                {
                    HeroStateChangeEvent(state);
                }
            }

            // Skills is cleared before every rebuild, so entries dropped from "skl" do not linger.
            Skills.Clear();
            SimpleJson.JSONArray skills = GetJsonNode("skl").AsArray;
            if(skills != null)
            {
                foreach (SimpleJson.JSONNode skill in skills)
                {
                    Skills[skill["sid"].AsInt] = skill["l"].AsInt;
                }
            }

            // The server's spell power replaces any that was advanced here since.
            SpellPowerFloat = ServerSpellPower;
            SpellPowerDouble = ServerSpellPower;
            SpellPowerRestoreTime = ServerSpellPowerTime;
        }

        #endregion
    }
}
