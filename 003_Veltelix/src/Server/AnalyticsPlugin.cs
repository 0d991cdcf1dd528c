using Facebook.Unity;
using Logic.Classes;
using CoreAnalytics;
using Utils;
using Artifacts;

namespace Server
{
    public class AnalyticsPlugin
    {
        public AnalyticsPlugin()
        {
        }
    }
}
