/*
 * Drives the alliance city: building, renaming, deleting and speeding it up, resource conversions,
 * recipe research, cannon shots and statistics requests. The constructor maps server event names,
 * and the three recipe command names, to private handlers. These build data objects from the
 * payload, usually with its ReceiveTime, and raise the matching public event only if someone has
 * subscribed. Requests are built with RequestBuilder and sent through SendAndWait. Apart from the
 * recipe commands, no request name is registered here, so this class does not turn those direct
 * replies into events.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;
using Data;

namespace Server
{
    public class AllianceCityPlugin : BasePlugin
    {
        #region rms commands 

        /// <summary>
        /// These are request names; of them, only the three recipe names are also registered as
        /// listeners.
        /// </summary>
        private const string OPEN_ALLIANCE_CITY = "act.aci";

        private const string GET_LEAD_STATISTICS = "act.lss";

        public const string BUILD_ALLIANCE_CITY = "act.abd";

        public const string DELETE_ALLIANCE_CITY = "act.dac";

        private const string RENAME_ALLIANCE_CITY = "act.rnc";

        public const string SPEEDUP_ALLIANCE_CITY = "act.abs";

        public const string START_CONVERTATION = "act.acv";

        public const string SPEEDUP_CONVERTATION = "act.avs";

        private const string GET_RESOURCE_HISTORY = "act.ahl";

        public const string GET_ALLIANCE_CITY_STATISTICS = "act.css";

        public const string CANNON_SHOT = "act.chs";

        public const string START_RESEARCH_RECIPE = "act.rrs";

        private const string SPEEDUP_RECIPE_RESEARCH = "act.srp";

        private const string CANCEL_RESEARCH_RECIPE = "act.crr";

        #endregion

        #region server events

        /// <summary>
        /// These are names of messages the server pushes, and each one is registered in the
        /// constructor.
        /// </summary>
        private const string ALLIANCE_CITY_ADD = "aci.add";

        private const string ALLIANCE_CITY_UPDATE = "aci.upd";

        private const string ALLIANCE_CITY_DELETE = "aci.del";

        private const string LEADER_STATISTICS = "led.stt";

        private const string RESOURCE_HISTORY = "aln.ahl";

        private const string RESOURCE_HISTORY_COUNT = "aln.ahc";

        private const string ALLIANCE_CITY_STATISTICS_RECEIVED = "usr.stt";

        private const string CONVERSION_ADD = "acc.add";

        private const string CONVERSION_UPDATE = "acc.upd";

        private const string CONVERSION_DELETE = "acc.del";

        private const string RECIPE_RESEARCH_UPDATE = "acr.upd";

        #endregion
        
        public AllianceCityPlugin(ServerController server)
        {
            server.AddServerEventListener(ALLIANCE_CITY_ADD, AllianceCityAddHandler);
            server.AddServerEventListener(ALLIANCE_CITY_UPDATE, AllianceCityUpdateHandler);
            server.AddServerEventListener(LEADER_STATISTICS, LeaderStatisticsHandler);
            server.AddServerEventListener(ALLIANCE_CITY_DELETE, AllianceCityDeleteHandler);
            server.AddServerEventListener(RESOURCE_HISTORY, ResourceHistoryHandler);
            server.AddServerEventListener(RESOURCE_HISTORY_COUNT, ResourceHistoryCountHandler);
            server.AddServerEventListener(ALLIANCE_CITY_STATISTICS_RECEIVED, AllianceCityStatisticsReceivedHandler);
            // The replies to act.acv and act.avs are only acknowledged; conversions come as acc.*.
            server.AddServerEventListener(CONVERSION_ADD, ConversionAddHandler);
            server.AddServerEventListener(CONVERSION_UPDATE, ConversionUpdateHandler);
            server.AddServerEventListener(CONVERSION_DELETE, ConversionDeleteHandler);
            // The replies to the recipe requests and acr.upd carry the changed researches under
            // "acr", each with what happened to it.
            server.AddServerEventListener(START_RESEARCH_RECIPE, RecipeResearchHandler);
            server.AddServerEventListener(SPEEDUP_RECIPE_RESEARCH, RecipeResearchHandler);
            server.AddServerEventListener(CANCEL_RESEARCH_RECIPE, RecipeResearchHandler);
            server.AddServerEventListener(RECIPE_RESEARCH_UPDATE, RecipeResearchHandler);
        }

        /// <summary>
        /// AllianceCityAdd and AllianceCityUpdate both receive an AllianceCityData built from the
        /// payload and its receive time.
        /// </summary>
        public event ParameterHandler<AllianceCityData> AllianceCityAdd;
        /// <summary>
        /// Carries only the "ad" flag of aci.del, not the deleted city.
        /// </summary>
        public event ParameterHandler<bool> AllianceCityDelete;
        public event ParameterHandler<AllianceCityData> AllianceCityUpdate;
        public event ParameterHandler<ResourceHistoryEventData> ResourceHistory;
        public event ParameterHandler<ResourceHistoryCountEventData> ResourceHistoryCount;
        public event ParameterHandler<LeaderStatisticsData> LeaderStatistics;
        public event ParameterHandler<AllianceCityStatistics> AllianceCityStatisticsReceived;
        /// <summary>
        /// Arguments come as data first and change type second, the reverse of the tag-first order
        /// in AcesPlugin's handlers.
        /// </summary>
        public event Parameter2Handler<AllianceCityConversionData, UpdateTypes> ConversionChanged;
        /// <summary>
        /// Raised once per research in an "acr" array, not once per message.
        /// </summary>
        public event ParameterHandler<AllianceCityRecipeResearchData> RecipeResearchChanged;

        private void AllianceCityUpdateHandler(SocketEventData data)
        {
            if (AllianceCityUpdate != null)
            {
                AllianceCityUpdate(new AllianceCityData(data.Data, data.ReceiveTime));
            }
        }

        private void AllianceCityAddHandler(SocketEventData data)
        {
            if (AllianceCityAdd != null)
            {
                AllianceCityAdd(new AllianceCityData(data.Data, data.ReceiveTime));
            }
        }

        private void AllianceCityDeleteHandler(SocketEventData data)
        {
            if (AllianceCityDelete != null)
            {
                // AsBool on the "ad" node is the whole result; no other field of the message is
                // read.
                AllianceCityDelete(data.Data["ad"].AsBool);
            }
        }

        private void LeaderStatisticsHandler(SocketEventData data)
        {
            if (LeaderStatistics != null)
            {
                // Unlike most handlers here, leader and city statistics are built from the payload
                // alone, without ReceiveTime.
                LeaderStatistics(new LeaderStatisticsData(data.Data));
            }
        }

        private void ResourceHistoryHandler(SocketEventData data)
        {
            if (ResourceHistory != null)
            {
                // The history data objects receive the whole SocketEventData, including its
                // receive time and type, not just the payload.
                ResourceHistory(new ResourceHistoryEventData(data));
            }
        }

        private void ResourceHistoryCountHandler(SocketEventData data)
        {
            if (ResourceHistoryCount != null)
            {
                ResourceHistoryCount(new ResourceHistoryCountEventData(data));
            }
        }

        private void AllianceCityStatisticsReceivedHandler(SocketEventData data)
        {
            if (AllianceCityStatisticsReceived != null)
            {
                AllianceCityStatisticsReceived(new AllianceCityStatistics(data.Data));
            }
        }

        private void ConversionAddHandler(SocketEventData data)
        {
            if (ConversionChanged != null)
            {
                ConversionChanged(new AllianceCityConversionData(data.Data, data.ReceiveTime), UpdateTypes.Add);
            }
        }

        private void ConversionUpdateHandler(SocketEventData data)
        {
            if (ConversionChanged != null)
            {
                ConversionChanged(new AllianceCityConversionData(data.Data, data.ReceiveTime), UpdateTypes.Update);
            }
        }

        private void ConversionDeleteHandler(SocketEventData data)
        {
            if (ConversionChanged != null)
            {
                // A removal is reported with a full AllianceCityConversionData parsed from the
                // payload, the same as add and update.
                ConversionChanged(new AllianceCityConversionData(data.Data, data.ReceiveTime), UpdateTypes.Remove);
            }
        }

        private void RecipeResearchHandler(SocketEventData data)
        {
            if (RecipeResearchChanged != null)
            {
                // Each research is passed on separately, so an "acr" array with three entries
                // raises the event three times, and an empty list raises nothing.
                foreach (var research in new ArrayData<AllianceCityRecipeResearchData>(data.Data["acr"], data.ReceiveTime).List)
                    RecipeResearchChanged(research);
            }
        }

        public void BuildAllianceCity(Point location)
        {
            // The target point's X and Y are sent as "lx" and "ly".
            SendAndWait(RequestBuilder.Build(BUILD_ALLIANCE_CITY)
                .AddParam("lx", location.X)
                .AddParam("ly", location.Y));
        }

        public void GetLeaderStatistics()
        {
            // Takes no parameters; the listener for led.stt is what raises LeaderStatistics.
            SendAndWait(RequestBuilder.Build(GET_LEAD_STATISTICS));
        }

        public void GetAllianceCity()
        {
            SendAndWait(RequestBuilder.Build(OPEN_ALLIANCE_CITY));
        }
        
        public void DeleteAllianceCity()
        {
            SendAndWait(RequestBuilder.Build(DELETE_ALLIANCE_CITY));
        }

        /// <summary>
        /// money defaults to false and is sent as "m" either way.
        /// </summary>
        public void RenameAllianceCity(string name, bool money = false)
        {
            SendAndWait(RequestBuilder.Build(RENAME_ALLIANCE_CITY)
                .AddParam("n", name)
                .AddParam("m", money));
        }

        /// <summary>
        /// Unlike the building plugin's SpeedUp, useLoyaltyPoints is sent as a bool under "p", not
        /// as 1 or 0.
        /// </summary>
        public void SpeedUp(int itemId, bool useLoyaltyPoints, int count, bool forMoney)
        {
            SendAndWait(RequestBuilder.Build(SPEEDUP_ALLIANCE_CITY)
                .AddParam("iid", itemId)
                .AddParam("p", useLoyaltyPoints)
                .AddParam("c", count)
                .AddParam("m", forMoney));
        }

        /// <summary>
        /// resourceType is sent as its integer value. The quantity is a long, so amounts beyond int
        /// range reach the server as they are. convertTime is forwarded as "t" without checks.
        /// </summary>
        public void StartConversion(AllianceResourceType resourceType, long resultResourceQuantity, int convertTime)
        {
            SendAndWait(RequestBuilder.Build(START_CONVERTATION)
                .AddParam("rid", (int) resourceType)
                .AddParam("c", resultResourceQuantity)
                .AddParam("t", convertTime));
        }

        /// <summary>
        /// timerKey is sent as "ckk", the same name the building plugin uses for its queue key.
        /// </summary>
        public void SpeedUpConversion(string timerKey, int itemId, bool useLoyaltyPoints, int count, bool forMoney)
        {
            SendAndWait(RequestBuilder.Build(SPEEDUP_CONVERTATION)
                .AddParam("ckk", timerKey)
                .AddParam("iid", itemId)
                .AddParam("p", useLoyaltyPoints)
                .AddParam("c", count)
                .AddParam("m", forMoney));
        }

        /// <summary>
        /// from and count are passed as "f" and "c" with no range checks, so a paging caller must
        /// keep them valid itself.
        /// </summary>
        public void GetResourceHistory(int from, int count)
        {
            SendAndWait(RequestBuilder.Build(GET_RESOURCE_HISTORY)
                .AddParam("f", from)
                .AddParam("c", count));
        }

        public void GetStatistics()
        {
            SendAndWait(RequestBuilder.Build(GET_ALLIANCE_CITY_STATISTICS));
        }

        public void CannonShot(Point point, int userId)
        {
            // Only the point and the target user vary; the "iid" value 263 and "p" false are the
            // same in every shot.
            SendAndWait(RequestBuilder.Build(CANNON_SHOT)
                .AddParam("x", point.X)
                .AddParam("y", point.Y)
                .AddParam("uid", userId)
                .AddParam("iid", 263)
                .AddParam("p", false));
        }

        public void StartResearchRecipe(int recipeId, ObtainType obtains)
        {
            // recipeId is sent as "rid", the name StartConversion uses for the resource type, and
            // the ObtainType as its integer under "oid".
            SendAndWait(RequestBuilder.Build(START_RESEARCH_RECIPE)
                .AddParam("rid", recipeId)
                .AddParam("oid", (int) obtains));
        }

        public void SpeedUpRecipeResearch(string timerKey, int itemId, bool useLoyaltyPoints, int count, bool forMoney)
        {
            // The timer key is sent as "rkk", and CancelResearchRecipe sends its queue key under
            // the same name.
            SendAndWait(RequestBuilder.Build(SPEEDUP_RECIPE_RESEARCH)
                .AddParam("rkk", timerKey)
                .AddParam("iid", itemId)
                .AddParam("p", useLoyaltyPoints)
                .AddParam("c", count)
                .AddParam("m", forMoney));
        }
        
        public void CancelResearchRecipe(string queueKey)
        {
            SendAndWait(RequestBuilder.Build(CANCEL_RESEARCH_RECIPE)
                .AddParam("rkk", queueKey));
        }
    }
}
