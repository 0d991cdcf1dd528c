/*
 * Failed spy mail: fail mail parties plus the reason from "fid".
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class SpyFailMailData : FailMailData
    {
        public SpyFailMailData(JSONNode data) : base(data)
        {
        }

        public SpyFailReason Reason
        {
            get { return (SpyFailReason) GetCachedInt("fid"); }
        }
    }
}
