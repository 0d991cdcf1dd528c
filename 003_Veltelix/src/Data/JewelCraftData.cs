/*
 * Craft timer whose Stone is the jewel matching this craft's Id in the game dictionary.
 */
using System;

using Data;

using SimpleJson;

using Braredex.Vikings.Server.API.Dictionary;



using DictionaryInfo;



namespace Data {

	public class JewelCraftData : StoneCraftData {

		public JewelCraftData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }



		public override Stone Stone

		{

			get { return CoreBase.Game.Dictionary.Jewels[Id]; }

		}

	}

}
