/*
 * Refreshes the counselor send block through the base logic, then greys the "Image/Icon" texture
 * with the black-and-white shader while the hero is busy and clears its shader otherwise.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

namespace Veltelix
{
    public class WorldSendCounselorBlock : global::WorldSendCounselorBlock
    {
        public WorldSendCounselorBlock(HumanDataProvider provider, HintControl hint = null)
            : base(provider, hint)
        {
        }

        protected override void UpdateHeroFantom()
        {
            base.UpdateHeroFantom();
            var texture = this.FindAndGetComponent<UITexture>("Image/Icon");
            texture.shader = HeroBusy ? Shader.Find("Unlit/BW") : null;
        }
    }
}
