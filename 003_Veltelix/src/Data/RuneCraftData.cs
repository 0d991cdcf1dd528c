/*
 * Rune craft timer that keys itself by "rkk" instead of the base "jkk" and resolves Stone from the
 * dictionary's runes by Id.
 */
using System;



using SimpleJson;



using Braredex.Vikings.Server.API.Dictionary;



using DictionaryInfo;



namespace Data

{

	public class RuneCraftData : StoneCraftData

	{

		public RuneCraftData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }



		public override string Key { get { return GetCachedString("rkk"); } }



		public override Stone Stone

		{

			get { return CoreBase.Game.Dictionary.Runes[Id]; }

		}

	}

}
