using System.Collections.Generic;
using Braredex.Vikings.Server.API;

namespace Gui.Ratings
{
	/// <summary>
	/// Picks the category of a tab's ratings (PanelData "clans": on the clans' tab, the power is the
	/// clans').
	/// </summary>
	public class RatingTypeDialog : RatingSelectDialog<RatingType>
	{
		protected override string CaptionText
		{
			get { return Language.Ranking_Dialog.Connected_Win_Name_RankingCategory; }
		}

		protected override IEnumerable<RatingType> Choices
		{
			get { return new[] { Data.Get<bool>("clans") ? RatingType.PowerAlliance : RatingType.PowerUser, RatingType.Attack, RatingType.Defence, RatingType.Grab }; }
		}

		protected override string GetName(RatingType value)
		{
			return LanguageHelper.GetRatingType(value);
		}
	}
}
