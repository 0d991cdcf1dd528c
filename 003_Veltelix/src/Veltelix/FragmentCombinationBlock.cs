/*
 * Overrides the combine animation so that the stone is shown straight away in its final state,
 * with no tweening.
 */
namespace Veltelix
{
    using EZData;
    using UnityEngine;

    using Data;

    using Braredex.Vikings.Server.API.Dictionary;
    public class FragmentCombinationBlock : global::FragmentCombinationBlock
    {
        public FragmentCombinationBlock()
        {
        }

        public override void PlayCombineAnimation()
        {
            // Both tweens are turned off first, so that neither one overwrites the scale and alpha
            // that are set here.
            _stoneTweenAlpha.enabled = false;

            _stoneTweenScale.enabled = false;
            _stoneTweenScale.transform.localScale = Vector3.one;
            var texture = _stoneTweenScale.gameObject.GetComponent<UITexture>();
            texture.alpha = 1;
            ResultEffectVisible = true;
        }
    }
}
