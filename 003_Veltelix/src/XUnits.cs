/*
 * Holds three lazily built JSON arrays of unit text: Name, Description_short and Description_full.
 * Each getter fills its array once through Language.AddRange from a fixed comma-separated key
 * list, then returns that same cached instance on every later read.
 */
using System.Collections.Generic;

public class XUnits
{
	/// <summary>
	/// Null until Description_full is first read; the getter's null check is the only marker of
	/// whether the list has been built.
	/// </summary>
	private SimpleJson.JSONArray _Description_full;

	private SimpleJson.JSONArray _Description_short;

	private SimpleJson.JSONArray _Name;

	public SimpleJson.JSONArray Description_full
	{
		get
		{
			if (this._Description_full != null)
			{
				return this._Description_full;
			}
			this._Description_full = new SimpleJson.JSONArray();
			Language.AddRange(this._Description_full, "id165,id166,id167,id168,id169,id170,id171,id172,id173,id174,id175,id176,id177,id178,id179,id180,id181,id1028,id1029,id6134,id6135,id6136,id6137,id6138,id6139,id11687,id11690,id11693,id11696,id11699,id11702,id14530,id14531,id14532,id14533,id14534,id14535");
			return this._Description_full;
		}
	}

	public SimpleJson.JSONArray Description_short
	{
		get
		{
			if (this._Description_short != null)
			{
				return this._Description_short;
			}
			this._Description_short = new SimpleJson.JSONArray();
			Language.AddRange(this._Description_short, "id182,id183,id184,id185,id186,id187,id188,id189,id190,id191,id192,id193,id194,id195,id196,id197,id198,id1025,id1026,id6140,id6141,id6142,id6143,id6144,id6145,id11686,id11689,id11692,id11695,id11698,id11701,id14536,id14537,id14538,id14539,id14540,id14541");
			return this._Description_short;
		}
	}

	public SimpleJson.JSONArray Name
	{
		get
		{
			if (this._Name != null)
			{
				return this._Name;
			}
			this._Name = new SimpleJson.JSONArray();
			// Each of the three key lists names 37 ids. In the id11685 to id11702 block, the keys
			// step by three and interleave across the lists: Name takes id11685, Description_short
			// id11686 and Description_full id11687, and the pattern then repeats.
			Language.AddRange(this._Name, "id72,id73,id74,id75,id76,id77,id78,id79,id80,id81,id82,id83,id84,id85,id86,id87,id88,id1024,id1027,id6146,id6147,id6148,id6149,id6150,id6151,id11685,id11688,id11691,id11694,id11697,id11700,id14524,id14525,id14526,id14527,id14528,id14529");
			return this._Name;
		}
	}
}
