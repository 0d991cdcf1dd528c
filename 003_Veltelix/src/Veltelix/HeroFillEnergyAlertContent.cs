/*
 * Fills the hero energy alert with provider text, a Close caption, and the provider's spell power
 * formatted with comma separators followed by a units word.
 */
using UnityEngine;

namespace Veltelix
{
    public class HeroFillEnergyAlertContent : global::HeroFillEnergyAlertContent
    {
        protected override void SetupTexts()
        {
            FirstText = HumanProvider.TextProvider.EnergyAlertText1;
            NoCaption = Language.Common.Close;

            int SpellPower = HumanProvider.SpellPower;

            EnergyValue = Helper.FormatNumberWithSeparator(SpellPower, ",") + " " + Language.Common.Units_Duplicate;
        }
    }
}
