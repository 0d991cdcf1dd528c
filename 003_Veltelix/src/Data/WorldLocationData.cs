/*
 * Pairs a map point with its location data and an update time. It answers whether the point is the
 * player's current city or lies in the player's kingdom. The bookmark for the point is fetched
 * from DataHelper on first read.
 */
using Data;
using UnityEngine;

namespace Data {
    public class WorldLocationData {
        public WorldLocationData(Point pt, LocationData data, float updateTime = 0f) {
            Point = pt;
            Data = data;
            UpdateTime = updateTime;
        }

        public Point Point { get; private set;}

        public LocationData Data { get; private set;}

        private BookmarkData _bookmark;
        public BookmarkData Bookmark {
            get {
                if (_bookmark == null)
                    _bookmark = DataHelper.GetBookmark(Point);
                return _bookmark;
            }
        }

        public bool IsMyLocation {
            // Reads Data with a null check, like IsMyKingdom.
            get { return Data != null && Data.Point == CoreBase.Game.User.CurrentCity.Point; }
        }

        public bool IsMyKingdom {
            get {
                // While the current city has a phantom, a kingdom location whose Z differs from
                // the city point's Z is not counted as the player's. In every other case the
                // answer is whether the point's Z equals the city's kingdom id.
                if (Data != null
                    && Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Kingdom
                    && CoreBase.Game.User.CurrentCity.CityPhantom != null
                    && CoreBase.Game.User.CurrentCity.Point.Z != Point.Z) {
                    return false;
                }
                
                return Point.Z == CoreBase.Game.User.CurrentCity.KingdomId;
            }
        }

        public float UpdateTime { get; private set; }
    }
}
