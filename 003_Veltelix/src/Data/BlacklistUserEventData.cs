/*
 * Turns a socket event's "blk" array into blacklist entries, one per element, in order; the list
 * stays empty when the array is missing.
 */
using System.Collections.Generic;
using Server;
namespace Data
{
    public class BlacklistUserEventData
    {
        public readonly List<BlacklistUserData> List = new List<BlacklistUserData>();

        public BlacklistUserEventData( SocketEventData data )
        {
            var _array = data.GetArray("blk");

            if(_array == null) return;

            foreach(var element in _array)
            {
                List.Add(new BlacklistUserData(element));
            }
        }
    }
}
