/*
 * The ratings' period picker. The base dialog lists Current, Previous and Total in that order,
 * names each through LanguageHelper, and passes the period that is picked to the opener's action.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

namespace Gui.Ratings
{
	/// <summary>
	/// Picks the period of the ratings.
	/// </summary>
	public class RatingPeriodDialog : RatingSelectDialog<RatingPeriodType>
	{
		protected override string CaptionText
		{
			get { return Language.Ranking_Dialog.Connected_Win_Name_RankingPeriod; }
		}

		protected override IEnumerable<RatingPeriodType> Choices
		{
			get { return new[] { RatingPeriodType.Current, RatingPeriodType.Previous, RatingPeriodType.Total }; }
		}

		protected override string GetName(RatingPeriodType value)
		{
			return LanguageHelper.GetRatingPeriod(value);
		}
	}
}
