/*
 * CrestForm and CrestIcon parse the same JSON shape into ICrest: an integer from "id" and the
 * asset path string from "assetPath", both fixed after construction.
 */
using SimpleJson;

public class CrestForm : ICrest
{
    public CrestForm(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["assetPath"];
    }

    public int Id { get; private set; }

    public string AssetId { get; private set; }
}

public class CrestIcon : ICrest
{
    public CrestIcon(JSONNode json)
    {
        Id = json["id"].AsInt;
        AssetId = json["assetPath"];
    }

    public int Id { get; private set; }

    public string AssetId { get; private set; }
}
