/*
 * Wraps three outgoing requests, each sent through SendAndWait, and turns every arq.upd push into
 * one ExplorationChanged call. The constructor hooks arq.upd to ExplorationHandler, which builds
 * the research object from the payload and its receive time.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
namespace Server
{
    public class AllianceResearchPlugin : BasePlugin
    {
        public const string RESEARCH_LEARN = "act.ras";
        public const string RESEARCH_SPEEDUP = "act.sep";
        public const string RESEARCH_CANCEL = "act.eac";
        public const string RESEARCH_QUEUE_UPDATE = "arq.upd";
        /// <summary>
        /// Carries the parsed research and the update kind cast from the payload's integer;
        /// ExplorationHandler is the only place in this class that raises it.
        /// </summary>
        public event Parameter2Handler<AllianceResearchData, AllianceCityUpdateType> ExplorationChanged;
        /// <summary>
        /// The replies to the requests are only acknowledged; arq.upd brings a research of the
        /// queue and what happened to it ("ut").
        /// </summary>
        public AllianceResearchPlugin(ServerController server)
        {
            server.AddServerEventListener(RESEARCH_QUEUE_UPDATE, ExplorationHandler);
            return;
        }

        private void ExplorationHandler(SocketEventData data)
        {
            // Raising only when someone has subscribed avoids invoking a null delegate.
            if (this.ExplorationChanged != null)
                this.ExplorationChanged(new AllianceResearchData(data.Data, data.ReceiveTime), (AllianceCityUpdateType)data.GetInt("ut"));
            return;
        }

        public void Learn(AllianceResearchType researchType, ObtainType obtains)
        {
            this.SendAndWait(RequestBuilder.Build("act.ras", null).AddParam("rid", (int)researchType).AddParam("oid", (int)obtains));
            return;
        }

        public void SpeedUp(string queueKey, int item, bool loyalty, int count, bool forMoney)
        {
            // The loyalty flag goes as the integer p, 1 for true and 0 for false, while forMoney
            // goes as the raw bool m.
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
