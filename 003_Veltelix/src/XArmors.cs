using SimpleJson;

/// <summary>
/// Texts of the Armors group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XArmors
{
    public XArmors()
    {
    }

    public JSONArray Armors_Description
    {
        get
        {
            if (this._Armors_Description != null)
            {
                return this._Armors_Description;
            }
            this._Armors_Description = new JSONArray();
            Language.AddRange(this._Armors_Description, "id20000,id20001,id20002,id20003,id20004,id20005,id20006,id20007,id20008,id20009,id20010,id20011,id20012,id20013,id20014,id20015");
            return this._Armors_Description;
        }
    }

    public JSONArray Armors_Name
    {
        get
        {
            if (this._Armors_Name != null)
            {
                return this._Armors_Name;
            }
            this._Armors_Name = new JSONArray();
            Language.AddRange(this._Armors_Name, "id20016,id20017,id20018,id20019,id20020,id20021,id20022,id20023,id20024,id20025,id20026,id20027,id20028,id20029,id20030,id20031");
            return this._Armors_Name;
        }
    }

    public JSONArray Armors_Types
    {
        get
        {
            if (this._Armors_Types != null)
            {
                return this._Armors_Types;
            }
            this._Armors_Types = new JSONArray();
            Language.AddRange(this._Armors_Types, "id20032,id20033,id20034,id20035,id20036,id20037,id20038,id20039,id20040,id20041,id20042,id20043,id20044,id20045,id20046,id20047");
            return this._Armors_Types;
        }
    }

    private JSONArray _Armors_Description;

    private JSONArray _Armors_Name;

    private JSONArray _Armors_Types;
}
