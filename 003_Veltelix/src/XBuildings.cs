/*
 * Gives per-building name, short description and full description lists as JSONArray values. Each
 * list is built once per instance on its first read: a new array is stored in a private field and
 * passed with a comma-separated key string to Language.AddRange. Every later read returns that
 * same array. Each of the three key strings holds 25 keys: 18 in one consecutive run, then 7
 * scattered ones.
 */
using SimpleJson;

public class XBuildings
{
    public JSONArray Description_full
    {
        get
        {
            if (_Description_full != null)
            {
                return _Description_full;
            }

            // Setting the field before Language.AddRange runs means that a throw from that call
            // leaves the array cached in whatever state the call left it.
            _Description_full = new JSONArray();
            Language.AddRange(_Description_full, "id482,id483,id484,id485,id486,id487,id488,id489,id490,id491,id492,id493,id494,id495,id496,id497,id498,id499,id2261,id6262,id8209,id14601,id14602,id17347,id17548");
            return _Description_full;
        }
    }

    public JSONArray Description_short
    {
        get
        {
            if (_Description_short != null)
            {
                return _Description_short;
            }

            _Description_short = new JSONArray();
            Language.AddRange(_Description_short, "id874,id875,id876,id877,id878,id879,id880,id881,id882,id883,id884,id885,id886,id887,id888,id889,id890,id891,id2262,id6261,id8210,id14603,id14604,id17340,id17550");
            return _Description_short;
        }
    }

    public JSONArray Name
    {
        get
        {
            if (_Name != null)
            {
                return _Name;
            }

            _Name = new JSONArray();
            Language.AddRange(_Name, "id54,id55,id56,id57,id58,id59,id60,id61,id62,id63,id64,id65,id66,id67,id68,id69,id70,id71,id2242,id6223,id8211,id14597,id14598,id17339,id17554");
            return _Name;
        }
    }

    /// <summary>
    /// Each field starts null and is set only by its property's first read.
    /// </summary>
    private JSONArray _Description_full;
    private JSONArray _Description_short;
    private JSONArray _Name;
}
