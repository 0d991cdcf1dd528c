/*
 * Reads a city shield scan mail node. The user comes from the "lcn" object, and the start and
 * estimated times from "st" and "et". The times are returned as raw strings, not converted to
 * dates.
 */
using SimpleJson;

public class CityShieldScanMailData : Data.BaseData
{
    public CityShieldScanMailData(JSONNode data) : base(data)
    {
    }

    public Data.UserData User
    {
        get
        {
            return GetCached<Data.UserData>("lcn");
        }
    }

    public string StartTime
    {
        get
        {
            return GetCachedString("st");
        }
    }

    public string EstimatedTime
    {
        get
        {
            return GetCachedString("et");
        }
    }
}
