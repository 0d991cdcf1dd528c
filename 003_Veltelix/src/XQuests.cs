using SimpleJson;

/// <summary>
/// Texts of the Quests group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XQuests
{
    public XQuests()
    {
    }

    public JSONArray QuestsName
    {
        get
        {
            if (this._QuestsName != null)
            {
                return this._QuestsName;
            }
            this._QuestsName = new JSONArray();
            Language.AddRange(this._QuestsName, "id21256,id21257,id21258,id21259,id21260,id21261,id21262,id21263,id21264,id21265,id21266,id21267,id21268,id21269,id21270,id21271");
            return this._QuestsName;
        }
    }

    public JSONArray Quests_Description
    {
        get
        {
            if (this._Quests_Description != null)
            {
                return this._Quests_Description;
            }
            this._Quests_Description = new JSONArray();
            Language.AddRange(this._Quests_Description, "id21272,id21273,id21274,id21275,id21276,id21277,id21278,id21279,id21280,id21281,id21282,id21283,id21284,id21285,id21286,id21287");
            return this._Quests_Description;
        }
    }

    public JSONArray Screen_QuestsName
    {
        get
        {
            if (this._Screen_QuestsName != null)
            {
                return this._Screen_QuestsName;
            }
            this._Screen_QuestsName = new JSONArray();
            Language.AddRange(this._Screen_QuestsName, "id21288,id21289,id21290,id21291,id21292,id21293,id21294,id21295,id21296,id21297,id21298,id21299,id21300,id21301,id21302,id21303");
            return this._Screen_QuestsName;
        }
    }

    private JSONArray _QuestsName;

    private JSONArray _Quests_Description;

    private JSONArray _Screen_QuestsName;
}
