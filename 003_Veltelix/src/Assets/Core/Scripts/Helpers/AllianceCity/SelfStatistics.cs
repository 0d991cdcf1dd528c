/*
 * Supplies ILeaderStatistics for the player's own city through one instance created on first
 * access: the point of the current city, resource counts from DataHelper with a second argument of
 * 0, item counts from the user's items, and Updatable always true.
 */
using Assets.Scripts.Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.Helpers.AllianceCity
{
    /// <summary>
    /// Статистика по собственному городу игрока
    /// </summary>
    public class SelfStatistics : ILeaderStatistics
    {
        private static SelfStatistics _instance;

        private SelfStatistics(){}

        public static SelfStatistics Instance
        {
            get { return _instance ?? (_instance = new SelfStatistics()); }
        }

        public Point Point
        {
            get { return CoreBase.Game.User.CurrentCity.Point; }
        }

        public long GetResourceCount(ResourceType resourceType)
        {
            return DataHelper.GetResourceCount(resourceType, 0);
        }

        public long GetItemCount(int itemId)
        {
            var item = DataHelper.GetUserItem(itemId);
            // A missing item counts as 0.
            return item != null ? item.Count : 0;
        }

        public bool Updatable
        {
            get { return true; }
        }
    }
}
