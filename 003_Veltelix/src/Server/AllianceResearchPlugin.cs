using Braredex.Vikings.Server.API.Dictionary;
namespace Server
{
    public class AllianceResearchPlugin : BasePlugin
    {
        public const string RESEARCH_LEARN = "act.ras";
        public const string RESEARCH_SPEEDUP = "act.sep";
        public const string RESEARCH_CANCEL = "act.eac";
        public AllianceResearchPlugin(ServerController server)
        {
            return;
        }

        public void Learn(AllianceResearchType researchType, ObtainType obtains)
        {
            this.SendAndWait(RequestBuilder.Build("act.ras", null).AddParam("rid", (int)researchType).AddParam("oid", (int)obtains));
            return;
        }

        public void SpeedUp(string queueKey, int item, bool loyalty, int count, bool forMoney)
        {
            this.SendAndWait(RequestBuilder.Build("act.sep", null).AddParam("ekk", queueKey).AddParam("iid", item).AddParam("p", (!loyalty) ? 0 : 1).AddParam("c", count).AddParam("m", forMoney));
            return;
        }

        public void Cancel(string queueKey)
        {
            this.SendAndWait(RequestBuilder.Build("act.eac", null).AddParam("ekk", queueKey));
            return;
        }
    }
}
