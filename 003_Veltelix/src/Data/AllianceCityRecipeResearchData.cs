using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A recipe being researched in the alliance city ("rid"), with its queue key ("ckk"), what
	/// happened to it ("ut") and its countdown.
	/// </summary>
	public class AllianceCityRecipeResearchData : TimerData
	{
		public AllianceCityRecipeResearchData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public int RecipeId { get { return GetCachedInt("rid"); } }
		public AllianceCityUpdateType UpdateType { get { return (AllianceCityUpdateType)GetCachedInt("ut"); } }
		public override string TimerKey { get { return GetCachedString("ckk"); } }

		public DictionaryInfo.AllianceCityRecipe Recipe { get { return CoreBase.Game.Dictionary.AllianceCityRecipes[RecipeId]; } }
	}
}
