/*
 * Owned rune whose type is read from "rid" and resolved to its dictionary rune.
 */
using System;



using Data;

using SimpleJson;

using Braredex.Vikings.Server.API.Dictionary;

using Server;



using DictionaryInfo;



namespace Data

{

	public class RuneData : StoneData

	{

		public RuneData(JSONNode data) : base(data, "rid") { }



		public override Stone Stone

		{

			get { return CoreBase.Game.Dictionary.Runes[Type]; }

		}

	}

}
