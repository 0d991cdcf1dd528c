/*
 * Supplies the clan statistics screen with its single-value captions and with one array of
 * statistic labels. The string properties read Language.listId by key on every access.
 * AllianceStatistics, by contrast, is built on its first read and kept in a field for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class XAlliance_PlayerIn_Statistics_Screen
{

    public XAlliance_PlayerIn_Statistics_Screen()
    {
    }

    SimpleJson.JSONArray _AllianceStatistics = null;

    public SimpleJson.JSONArray AllianceStatistics
    {
        get
        {
            if (this._AllianceStatistics != null)
            {
                // Later reads return this same instance, so a caller that alters the array alters
                // it for every later reader.
                return this._AllianceStatistics;
            }
            // The field is set before it is filled, so if Language.AddRange throws, the next read
            // returns this array as it stands instead of trying again.
            this._AllianceStatistics = new SimpleJson.JSONArray();
            Language.AddRange(this._AllianceStatistics, "id5578,id6022,id6023,id6024,id6025,id6026,id6027,id6028,id6029,id6030,id6031,id6032,id6033,id6034,id6035,id6036,id6037,id6038,id6039,id6040,id6041,id6042,id6043,id6044,id6045,id6046,id6047,id6048,id6049,id6050,id6051,id6052,id6053,id6054,id6055,id6056,id6057,id6058,id6059,id6060,id6061,id6062,id6063,id6064,id6065,id6066,id6067,id6068,id8153");
            return this._AllianceStatistics;
        }
    }
	/*
	Static Text
	*/

	public string Defeats
	{
		get { return Language.listId["id2095"]; }
	}

	public string DestroyedCities
	{
		get { return Language.listId["id2093"]; }
	}

	public string DestroyedForces
	{
		get { return Language.listId["id2089"]; }
	}

	public string DestroyedTraps
	{
		get { return Language.listId["id2091"]; }
	}

	public string Earned
	{
		get { return Language.listId["id2097"]; }
	}

	public string LostForces
	{
		get { return Language.listId["id2090"]; }
	}

	public string RatioKillsDeaths
	{
		get { return Language.listId["id2092"]; }
	}

	public string RatioWinsDefeats
	{
		get { return Language.listId["id2096"]; }
	}

	public string Win_Name
	{
		get { return Language.listId["id2088"]; }
	}

	public string Wins
	{
		get { return Language.listId["id2094"]; }
	}

}
