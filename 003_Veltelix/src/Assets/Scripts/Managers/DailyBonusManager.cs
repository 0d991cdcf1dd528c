/*
 * Tracks the daily bonus and the daily login bonus from server events. When one arrives, the
 * manager stores it, registers the bonus as a timer and raises its own event. The claim methods
 * send requests back to the server.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Scripts.Managers
{
    public class DailyBonusManager : BaseManager
    {
        public event ParameterHandler<Data.DailyBonusData> DailyBonusAdded;

        public event ParameterHandler<int> DailyLoginBonusAdded;

        public event ParameterHandler<int> DailyLoginBonusGetted;

        /// <summary>
        /// Subscribes in the constructor, so CoreBase.Server.Game must exist before this manager is
        /// created.
        /// </summary>
        public DailyBonusManager()
        {
            CoreBase.Server.Game.DailyBonusAdded += DailyBonusAddHandler;
            CoreBase.Server.Game.DailyLoginBonusAdded += GameOnDailyLoginBonusAdded;
        }

        public Data.DailyBonusData DailyBonus { get; private set; }

        public int DailyLoginBonusID { get; private set; }

        public void GetDailyBonuseAward()
        {
            // A claim is sent only if a bonus exists and at most 0.1 remains, so a timer showing
            // 0.05 still counts as ready.
            if (DailyBonus == null || DailyBonus.RemainingTime > 0.1f)
                return;

            CoreBase.Server.Game.DailyBonusGetAward(DailyBonus.CityType, DailyBonus.DailyBonusKey);
        }

        public void GetDailyLoginBonus()
        {
            CoreBase.Server.Game.DailyLognBonusGetAward();
            // The event fires as soon as the request is sent, with the old id. Afterwards
            // DailyLoginBonusID is -1 until the server reports a new one.
            if (DailyLoginBonusGetted != null) DailyLoginBonusGetted(DailyLoginBonusID);
            DailyLoginBonusID = -1;
        }

        void DailyBonusAddHandler(Data.DailyBonusData data)
        {
            DailyBonus = data;

            AddTimer(data);
            if (DailyBonusAdded != null) DailyBonusAdded(data);
        }

        void GameOnDailyLoginBonusAdded(int id)
        {
            DailyLoginBonusID = id;
            if (DailyLoginBonusAdded != null) DailyLoginBonusAdded(id);
        }
    }
}
