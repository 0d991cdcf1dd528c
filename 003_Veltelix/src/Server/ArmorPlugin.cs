using Server;
using UpdateHandler = CoreBase.UpdateHandler;

namespace Server
{
    public class ArmorPlugin
    {
        public ArmorPlugin(ServerController server)
        {
        }

    }
}
