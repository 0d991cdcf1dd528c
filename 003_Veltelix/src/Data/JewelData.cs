/*
 * Owned jewel whose type is read from "jid" and resolved to its dictionary jewel.
 */
using System;



using Data;

using SimpleJson;

using Braredex.Vikings.Server.API.Dictionary;

using Server;



using DictionaryInfo;



namespace Data

{

	public class JewelData : StoneData

	{

		public JewelData(JSONNode data) : base(data, "jid") { }



		public override Stone Stone

		{

			get { return CoreBase.Game.Dictionary.Jewels[Type]; }

		}

	}

}
