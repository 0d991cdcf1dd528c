/*
 * Failed monster attack mail: fail mail parties plus the reason from "fid".
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

public class MonsterFailMailData : Data.FailMailData
{
    public MonsterFailMailData(JSONNode data) : base(data)
    {   
    }

    public MonsterFailReason Reason
    {
        get { return (MonsterFailReason) GetCachedInt("fid"); }
    }
}
