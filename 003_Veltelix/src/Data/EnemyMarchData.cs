/*
 * Tracks a march sent by someone else toward the player, as a timer with start and end times from
 * TimerData. Points are built lazily from coordinate fields plus the kingdom id. GetViewData
 * assembles a MarchViewData snapshot from these properties once and reuses it. Update refreshes
 * the underlying data and clears all three caches, so points and view data are rebuilt from the
 * new values on next access. The Id is fixed at construction and is not touched by Update.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
    public class EnemyMarchData : TimerData
    {
        /// <summary>
        /// Cached start point; null means it must be rebuilt from "xf", "yf" and the kingdom id.
        /// </summary>
        Point _startPoint;
        Point _endPoint;
        /// <summary>
        /// Cached view snapshot; null until GetViewData first runs or after Update.
        /// </summary>
        MarchViewData _viewData;

        public EnemyMarchData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
            // Reads "mid" straight from the node rather than through the cache, so it is available
            // as soon as construction ends.
            Id = data["mid"].Value;
        }

        public string Id { get; protected set; }

        public int KingdomId
        {
            get { return GetCachedInt("kid"); }
        }

        public LocationType LocationTypeFrom
        {
            get { return (LocationType) GetCachedInt("lif"); }
        }

        public LocationType LocationTypeTo
        {
            get { return (LocationType) GetCachedInt("lit"); }
        }

        /// <summary>
        /// The march type comes from "tid" here, not from "mid", which holds the string Id.
        /// </summary>
        public MarchType Type
        {
            get { return (MarchType) GetCachedInt("tid"); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }

        public int EnemyFraction
        {
            get { return GetCachedInt("efid"); }
        }

        public MarchDirection Direction
        {
            get { return (MarchDirection) GetCachedInt("did"); }
        }

        public Point StartPoint
        {
            get
            {
                if (_startPoint == null)
                    _startPoint = new Point(GetCachedInt("xf"), GetCachedInt("yf"), KingdomId);
                return _startPoint;
            }
        }

        public Point EndPoint
        {
            get
            {
                if (_endPoint == null)
                    _endPoint = new Point(GetCachedInt("xt"), GetCachedInt("yt"), KingdomId);
                return _endPoint;
            }
        }
        public override void Update(BaseData data)
        {
            base.Update(data);
            // Without these resets, positions and the view snapshot would keep showing values from
            // before the update.
            _startPoint = null;
            _endPoint = null;
            _viewData = null;
        }

        public MarchViewData GetViewData()
        {
            if(_viewData == null)
            {
                // Every field is copied from the current properties, so the snapshot reflects the
                // data as of the first call after construction or the last Update.
                _viewData = new MarchViewData();
                // Enemy marches are never the player's own, so this is fixed to false.
                _viewData.IsMyMarch = false;
                _viewData.KingdomId = KingdomId;
                _viewData.StringKey = Id;
                _viewData.Sender = User;
                _viewData.EnemyFraction = EnemyFraction;
                _viewData.StartPoint = StartPoint;
                _viewData.StartPointType = LocationTypeFrom;
                _viewData.EndPoint = EndPoint;
                _viewData.EndPointType = LocationTypeTo;
                _viewData.Type = Type;
                _viewData.Direction = Direction;
                _viewData.StartTime = StartTime;
                _viewData.EndTime = EndTime;
            }
            return _viewData;
        }
    }
}
