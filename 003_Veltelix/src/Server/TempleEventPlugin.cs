/*
 * Declares a class whose constructor accepts a server controller and ignores it.
 */
namespace Server
{
    public class TempleEventPlugin
    {
        #region Constructors
        public TempleEventPlugin(ServerController server)
        {
        }
        #endregion
    }
}
