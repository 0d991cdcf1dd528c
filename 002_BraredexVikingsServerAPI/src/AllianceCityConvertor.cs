/*
 * Maps a converted clan resource to the four bonus kinds that affect its conversion, and prices a
 * conversion in both directions. ConvertCounting gives the source amount a wanted result costs,
 * rounded up, and ConvertResultCounting gives the result a source amount buys, rounded down. Both
 * build the same per-unit rate from time, factors and bonuses, so at equal inputs one inverts the
 * other up to rounding.
 */
using System;

using Braredex.Vikings.Server.API.Dictionary;

namespace Braredex.Vikings.Server.API
{
	public static class AllianceCityConvertor
	{
		/// <summary>
		/// Each of the five Ext resources has its own max, speed, second speed and cost bonus
		/// kinds. All four outputs start as Undefined, so any other resource type returns four
		/// Undefined values.
		/// </summary>
		public static void GetBonusTypes (AllianceResourceType resultResourceType, out AllianceBonusType bonusConvertSpeedType, out AllianceBonusType bonusConvertSpeedType2, out AllianceBonusType bonusResourcePriceType, out AllianceBonusType bonusMaxResourcesType)
		{
			bonusMaxResourcesType = AllianceBonusType.Undefined;
			bonusConvertSpeedType = AllianceBonusType.Undefined;
			bonusConvertSpeedType2 = AllianceBonusType.Undefined;
			bonusResourcePriceType = AllianceBonusType.Undefined;

			AllianceResourceType allianceResourceType = resultResourceType;
			switch (allianceResourceType) {
			case AllianceResourceType.FoodExt:
				bonusMaxResourcesType = AllianceBonusType.ResearchFoodMaxConversion;
				bonusConvertSpeedType = AllianceBonusType.ResearchFoodSpeedConversion;
				bonusConvertSpeedType2 = AllianceBonusType.ResearchFoodSpeedConversion2;
				bonusResourcePriceType = AllianceBonusType.ResearchFoodDecreaseCostConversion;
				return;
			case AllianceResourceType.MetalExt:
				bonusMaxResourcesType = AllianceBonusType.ResearchMetalMaxConversion;
				bonusConvertSpeedType = AllianceBonusType.ResearchMetalSpeedConversion;
				bonusConvertSpeedType2 = AllianceBonusType.ResearchMetalSpeedConversion2;
				bonusResourcePriceType = AllianceBonusType.ResearchMetalDecreaseCostConversion;
				return;
			case AllianceResourceType.WoodExt:
				bonusMaxResourcesType = AllianceBonusType.ResearchWoodMaxConversion;
				bonusConvertSpeedType = AllianceBonusType.ResearchWoodSpeedConversion;
				bonusConvertSpeedType2 = AllianceBonusType.ResearchWoodSpeedConversion2;
				bonusResourcePriceType = AllianceBonusType.ResearchWoodDecreaseCostConversion;
				return;
			case AllianceResourceType.StoneExt:
				bonusMaxResourcesType = AllianceBonusType.ResearchStoneMaxConversion;
				bonusConvertSpeedType = AllianceBonusType.ResearchStoneSpeedConversion;
				bonusConvertSpeedType2 = AllianceBonusType.ResearchStoneSpeedConversion2;
				bonusResourcePriceType = AllianceBonusType.ResearchStoneDecreaseCostConversion;
				return;
			case AllianceResourceType.SilverExt:
				bonusMaxResourcesType = AllianceBonusType.ResearchSilverMaxConversion;
				bonusConvertSpeedType = AllianceBonusType.ResearchSilverSpeedConversion;
				bonusConvertSpeedType2 = AllianceBonusType.ResearchSilverSpeedConversion2;
				bonusResourcePriceType = AllianceBonusType.ResearchSilverDecreaseCostConversion;
				return;
			}
		}

		public static double ConvertCounting (double resultResourceQuantity, double convertTime, double timeMax, double timeMin, double conversionRate, double conversionFactorMax, double conversionFactorMin, double countNormalize, double bonusResourcePrice, double rateBonus)
		{
			// Share of the time range saved: 0 when convertTime equals timeMax, 1 when it equals
			// timeMin. For example, timeMax 10, timeMin 0 and convertTime 5 give 0.5.
			double num = (timeMax - convertTime) / (timeMax - timeMin);
			// The divisor slides from conversionFactorMax at the slowest time to
			// conversionFactorMin at the fastest, so a faster conversion costs more per unit.
			// rateBonus is read as a percent. With factors 4 and 2 and num 0.5 the divisor is 3,
			// and rate 6, rateBonus 0 and countNormalize 1 give x = 2.
			double x = conversionRate * (1.0 - rateBonus * 0.01) * countNormalize / ((conversionFactorMax - conversionFactorMin) * (1.0 - num) + conversionFactorMin);
			// bonusResourcePrice is a fraction taken off the cost, and rounding up keeps the
			// source from falling short: 10 result units at x 2 and price 0 need 20.
			return Math.Ceiling (resultResourceQuantity * x * (1.0 - bonusResourcePrice));
		}

		public static double ConvertResultCounting (double sourceQuantity, double convertTime, double timeMax, double timeMin, double conversionRate, double conversionFactorMax, double conversionFactorMin, double countNormalize, double bonusResourcePrice, double rateBonus)
		{
			double num = (timeMax - convertTime) / (timeMax - timeMin);
			double d = conversionRate * (1.0 - rateBonus * 0.01) * countNormalize / ((conversionFactorMax - conversionFactorMin) * (1.0 - num) + conversionFactorMin);
			// The same rate is divided out and rounded down, so 20 source units at the settings
			// above buy 10 result units.
			return Math.Floor (sourceQuantity / (d * (1.0 - bonusResourcePrice)));
		}
	}
}
