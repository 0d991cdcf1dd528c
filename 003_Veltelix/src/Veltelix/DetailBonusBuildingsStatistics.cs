/*
 * Returns a format template for a building bonus value; the template still holds the "{0}"
 * placeholder for the number and adds a sign, percent or league text depending on the building and
 * bonus type.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class DetailBonusBuildingsStatistics : global::DetailBonusBuildingsStatistics
{
    protected override string GetPercentString(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType)
    {
        // Building types and bonus types not matched below get the bare "{0}", meaning the value
        // with no sign or percent.
        string value = "{0}";
        switch (buildingType)
        {
            case DictionaryInfo.BuildingType.Academy:
            case DictionaryInfo.BuildingType.Storage:
            case DictionaryInfo.BuildingType.Wall:
            case DictionaryInfo.BuildingType.Forge:
            case DictionaryInfo.BuildingType.Manor:
            case DictionaryInfo.BuildingType.PalaceWarrior:
            case DictionaryInfo.BuildingType.Jewelry:
                value = "+" + Helper.FormatPercent("{0}");
                break;
            case DictionaryInfo.BuildingType.Watchtower:
                if (bonusType == DictionaryInfo.BuildingBonusType.WatchtowerDefenceIncrease)
                {
                    value = "+" + Helper.FormatPercent("{0}");
                }
                else
                {
                    // The League text is formatted with a space and trimmed, so the result follows
                    // the number directly.
                    value = "{0}" + string.Format(Language.WatchTower_Dialog.League, " ").Trim();
                }
                break;
            case DictionaryInfo.BuildingType.Market:
                if (bonusType == DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee || bonusType == DictionaryInfo.BuildingBonusType.MarchSpeedup)
                {
                    // A fee decrease shows as a percent with no plus, while a march speedup gets a
                    // leading "+". Any other market bonus keeps the bare "{0}".
                    value = (bonusType == DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee ? string.Empty : "+") + Helper.FormatPercent("{0}");
                }
                break;
        }

        return value;
    }
}
}
