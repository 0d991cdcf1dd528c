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
            Language.AddRange(this._Description_tech, "id20222,id20223,id20224,id20225,id20226,id20227,id20228,id20229,id20230,id20231,id20232,id20233,id20234,id20235,id20236,id20237,id21700,id21701,id21702,id21703,id21704,id21705,id21706,id21707,id21708,id21709,id21710,id21711,id21712,id21713,id21714,id21715,id21716,id21717,id21718,id21719,id21720,id21721,id21722,id21723,id21724,id21725,id21726,id21727,id21728,id21729,id21730,id21731,id21732,id21733,id21734,id21735,id21736,id21737,id21738,id21739,id21740,id21741,id21742,id21743,id21744,id21745,id21746,id21747,id21748,id21749,id21750,id21751,id21752,id21753,id21754,id21755,id21756,id21757,id21758,id21759,id21760,id21761,id21762,id21763,id21764,id21765,id21766,id21767,id21768,id21769,id21770,id21771,id21772,id21773,id21774,id21775,id21776,id21777,id21778,id21779,id21780,id21781,id21782,id21783");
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
            Language.AddRange(this._Name, "id20238,id20239,id20240,id20241,id20242,id20243,id20244,id20245,id20246,id20247,id20248,id20249,id20250,id20251,id20252,id20253,id21600,id21601,id21602,id21603,id21604,id21605,id21606,id21607,id21608,id21609,id21610,id21611,id21612,id21613,id21614,id21615,id21616,id21617,id21618,id21619,id21620,id21621,id21622,id21623,id21624,id21625,id21626,id21627,id21628,id21629,id21630,id21631,id21632,id21633,id21634,id21635,id21636,id21637,id21638,id21639,id21640,id21641,id21642,id21643,id21644,id21645,id21646,id21647,id21648,id21649,id21650,id21651,id21652,id21653,id21654,id21655,id21656,id21657,id21658,id21659,id21660,id21661,id21662,id21663,id21664,id21665,id21666,id21667,id21668,id21669,id21670,id21671,id21672,id21673,id21674,id21675,id21676,id21677,id21678,id21679,id21680,id21681,id21682,id21683");
            return this._Name;
        }
    }

    private JSONArray _Description_tech;

    private JSONArray _Name;
}
