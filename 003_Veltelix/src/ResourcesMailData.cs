/*
 * Reads a resource transfer mail: the receiver from "usr", the sender from "snd", the transferred
 * resources from "rss" and any presents from "prs".
 */
using SimpleJson;

public class ResourcesMailData : Data.BaseData
{
    public ResourcesMailData(JSONNode data) : base(data)
    {
    }

    public Data.UserData Receiver
    {
        get { return GetCached<Data.UserData>("usr"); }
    }

    public Data.UserData Sender
    {
        get { return GetCached<Data.UserData>("snd"); }
    }

    public Data.BattleResourceData Resources
    {
        get { return GetCached<Data.BattleResourceData>("rss"); }
    }

    public Data.ArrayData<Data.PresentData> Presents
    {
        get { return GetCached<Data.ArrayData<Data.PresentData>>("prs"); }
    }
}
