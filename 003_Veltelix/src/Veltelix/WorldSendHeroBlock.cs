/*
 * Refreshes the hero send block through the base logic, then adjusts the texts and icon shaders.
 * Without a fantom only the hero's busy state counts. With a fantom, the hero and fantom
 * pictograms are greyed separately, and the main icon is greyed only when both are busy.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

namespace Veltelix
{
    public class WorldSendHeroBlock : global::WorldSendHeroBlock
    {
        public WorldSendHeroBlock()
        {
        }

        public WorldSendHeroBlock(HumanDataProvider provider, HintControl hint = null)
            : base(provider, hint)
        {
        }

        protected override void UpdateHeroFantom()
        {
            base.UpdateHeroFantom();
            var heroIcon = Find("Image/heroBackground/HeroPictogram");
            var fantomIcon = Find("Image/heroBackground/HeroFantomPictogram");
            var texture = this.FindAndGetComponent<UITexture>("Image/Icon");

            // A FantomId of zero means there is no fantom, so only the hero's state is used.
            if (_city.Hero.FantomId == 0)
            {
                Description = Language.Attack_Dialog.ArmyLedByHeroReceivesAdditionalBonuses;
                HeroBusyText = Language.Attack_Dialog.YourHeroIsOnMarchAndCantLeadThisTroop;
                if (HeroBusy)
                    texture.shader = Shader.Find("Unlit/BW");
                else
                    texture.shader = null;
            }
            else
            {
                // The hero pictogram turns black-and-white in any state other than Idle.
                MakeTransformBw(heroIcon, _city.Hero.State != HeroStateType.Idle);
                MakeTransformBw(fantomIcon, FantomBusy);

                // When both are busy, Description keeps whatever the base refresh set.
                if (!FantomBusy || !HeroBusy)
                    Description = Language.Attack_Dialog.ArmyLedByHeroReceivesAdditionalBonuses;
                if (HeroBusy && FantomBusy)
                {
                    var shader = Shader.Find("Unlit/BW");
                    texture.shader = shader;
                }
                else
                {
                    texture.shader = null;
                }
            }
        }
    }
}
