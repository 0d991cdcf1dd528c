using SimpleJson;

/// <summary>
/// Texts of the Hints group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XHints
{
    public XHints()
    {
    }

    public JSONArray BonusesFromSpecialCompetitions
    {
        get
        {
            if (this._BonusesFromSpecialCompetitions != null)
            {
                return this._BonusesFromSpecialCompetitions;
            }
            this._BonusesFromSpecialCompetitions = new JSONArray();
            Language.AddRange(this._BonusesFromSpecialCompetitions, "id20168,id20169,id20170,id20171,id20172,id20173,id20174,id20175,id20176");
            return this._BonusesFromSpecialCompetitions;
        }
    }

    public JSONArray Hints_Invaders
    {
        get
        {
            if (this._Hints_Invaders != null)
            {
                return this._Hints_Invaders;
            }
            this._Hints_Invaders = new JSONArray();
            Language.AddRange(this._Hints_Invaders, "id20177,id20178,id20179");
            return this._Hints_Invaders;
        }
    }

    private JSONArray _BonusesFromSpecialCompetitions;

    private JSONArray _Hints_Invaders;
}
