/*
 * Sets the hero experience alert's text to the max-level message and its decline caption to Close.
 */
using UnityEngine;

namespace Veltelix
{
    public class HeroAddExpAlertContent : global::HeroAddExpAlertContent
    {
        protected override void SetupTexts()
        {
            FirstText = Language.PalaceWarrior_Dialog.HeroReachMaxLevelWithWosklZnak;
            NoCaption = Language.Common.Close;
        }
    }
}
