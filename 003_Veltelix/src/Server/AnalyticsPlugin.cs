/*
 * Declares a class with only an empty parameterless constructor and no state.
 */
using Facebook.Unity;

namespace Server
{
    public class AnalyticsPlugin
    {
        public AnalyticsPlugin()
        {
        }
    }
}
