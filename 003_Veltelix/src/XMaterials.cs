using SimpleJson;

/// <summary>
/// Texts of the Materials group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XMaterials
{
    public XMaterials()
    {
    }

    public JSONArray Description
    {
        get
        {
            if (this._Description != null)
            {
                return this._Description;
            }
            this._Description = new JSONArray();
            Language.AddRange(this._Description, "id20831,id20832,id20833,id20834,id20835,id20836,id20837,id20838,id20839,id20840,id20841,id20842,id20843,id20844,id20845,id20846");
            return this._Description;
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
            Language.AddRange(this._Name, "id20847,id20848,id20849,id20850,id20851,id20852,id20853,id20854,id20855,id20856,id20857,id20858,id20859,id20860,id20861,id20862");
            return this._Name;
        }
    }

    private JSONArray _Description;

    private JSONArray _Name;
}
