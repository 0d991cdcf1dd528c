/// <summary>
/// Same shape as CaptionData, but the caption text comes from field "c" instead of "t".
/// </summary>
public class CaptionData2 : Data.BaseData
{
    public CaptionData2(SimpleJson.JSONNode data)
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
        get { return GetCachedString("c"); }
    }
}
