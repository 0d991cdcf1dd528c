/*
 * Its constructor accepts the server controller but registers nothing and keeps no reference.
 */
using Server;

namespace Server
{
    public class ArmorPlugin
    {
        public ArmorPlugin(ServerController server)
        {
        }

    }
}
