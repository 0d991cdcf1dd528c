using SimpleJson;

/// <summary>
/// Texts of the Items group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XItems
{
    public XItems()
    {
    }

    public JSONArray Description_tech
    {
        get
        {
            if (this._Description_tech != null)
            {
                return this._Description_tech;
            }
            this._Description_tech = new JSONArray();
            Language.AddRange(this._Description_tech, "id20222,id20223,id20224,id20225,id20226,id20227,id20228,id20229,id20230,id20231,id20232,id20233,id20234,id20235,id20236,id20237");
            return this._Description_tech;
        }
    }

    public JSONArray Name
    {
        get
        {
            if (this._Name != null)
            {
                return this._Name;
            }
            this._Name = new JSONArray();
            Language.AddRange(this._Name, "id20238,id20239,id20240,id20241,id20242,id20243,id20244,id20245,id20246,id20247,id20248,id20249,id20250,id20251,id20252,id20253");
            return this._Name;
        }
    }

    private JSONArray _Description_tech;

    private JSONArray _Name;
}
