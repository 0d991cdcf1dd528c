/*
 * Failed reinforcement mail: the shared fail mail parties plus the reason code from "fid".
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class ReinforceFailMailData : FailMailData
    {
        public ReinforceFailMailData(JSONNode data) : base(data)
        {
        }

        public ReinforceFailReason Reason
        {
            get { return (ReinforceFailReason) GetCachedInt("fid"); }
        }
    }
}
