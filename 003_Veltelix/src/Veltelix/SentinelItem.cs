/*
 * Sentinel item that passes its location data straight to the base.
 */
using Data;

namespace Veltelix
{
    public class SentinelItem : global::SentinelItem
    {
        #region Constructors

        public SentinelItem(LocationData locationData) : base(locationData)
        {
        }
        #endregion
    }
}
