/*
 * Builds two lazily cached JSON arrays, Message and Title, for system messages. The first read of
 * each fills it through Language.AddRange from a fixed comma-separated list of language keys, and
 * later reads return the cached array.
 */
using System.Collections.Generic;

public class XTypes_Of_System_Messages
{
	/// <summary>
	/// Stays null until Message is first read; after that, every read returns this same array, so a
	/// change a caller makes to it is seen by all later readers.
	/// </summary>
	private SimpleJson.JSONArray _Message;

	private SimpleJson.JSONArray _Title;

	public SimpleJson.JSONArray Message
	{
		get
		{
			if (this._Message != null)
			{
				return this._Message;
			}
			this._Message = new SimpleJson.JSONArray();
			// This key list and the one for Title each name 53 ids; adding a key to one list
			// without the other makes their counts differ.
			Language.AddRange(this._Message, "id1290,id1291,id1292,id1293,id1294,id1295,id1296,id1297,id1298,id1299,id1300,id2398,id2399,id3458,id1692,id1693,id1694,id1695,id5808,id5809,id6007,id6008,id6418,id6434,id6435,id6436,id6437,id6438,id8168,id11549,id11622,id11633,id11634,id11832,id12640,id13335,id13380,id13549,id13551,id13572,id13617,id14213,id14214,id15717,id17183,id17184,id17203,id17208,id17209,id17210,id17243,id17296,id17297");
			return this._Message;
		}
	}

	public SimpleJson.JSONArray Title
	{
		get
		{
			if (this._Title != null)
			{
				return this._Title;
			}
			this._Title = new SimpleJson.JSONArray();
			Language.AddRange(this._Title, "id1279,id1280,id1281,id1282,id1283,id1284,id1285,id1286,id1287,id1288,id1289,id2396,id2397,id3457,id1688,id1689,id1690,id1691,id5810,id5811,id6009,id6010,id6439,id6440,id6441,id6442,id6443,id6444,id8169,id11548,id11621,id11632,id11635,id11833,id12641,id13334,id13381,id13550,id13552,id13573,id13616,id14212,id14215,id15718,id17181,id17182,id17202,id17205,id17206,id17207,id17211,id17294,id17295");
			return this._Title;
		}
	}
}
