/// <summary>
/// Wraps one caption entry, giving its language code from field "l" and its text from field "t".
/// </summary>
public class CaptionData : Data.BaseData
{
    public CaptionData(SimpleJson.JSONNode data)
        : base(data)
    {
    }

    public string Language
    {
        get
        {
            return GetCachedString("l");
        }
    }

    public string Caption
    {
        get
        {
            return GetCachedString("t");
        }
    }
}
