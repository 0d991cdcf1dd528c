/*
 * Adds a completion effect to the armor crafting material block. After the base creates its
 * controls, the child named CraftCompleteFX is looked up and cached. CraftCurrentArmor then waits
 * one frame, initializes that child's CraftCompleteEffect and plays its WorkShopCraftAction
 * animator state.
 */
using UnityEngine;

namespace Veltelix
{
    public class CraftArmorSelectMaterialBlock : global::CraftArmorSelectMaterialBlock
    {
        private GameObject _completeEffectGameObject;

        public CraftArmorSelectMaterialBlock(DictionaryInfo.Armor armor) : base(armor)
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            InitGameObjects();
        }

        protected void InitGameObjects()
        {
            // Needs a child named CraftCompleteFX under the control's instance, resolved by
            // Transform.Find relative to Instance.
            _completeEffectGameObject = Instance.transform.Find("CraftCompleteFX").gameObject;
        }

        /// <summary>
        /// The base CraftCurrentArmor is not called. If the effect object, the effect component or
        /// the Animator is missing, that step is skipped.
        /// </summary>
        public override void CraftCurrentArmor()
        {
            Helper.Wait1Frame(() =>
            {
                if (_completeEffectGameObject)
                {
                    CraftCompleteEffect craftCompleteEffect = _completeEffectGameObject.GetComponent<CraftCompleteEffect>();
                    if (craftCompleteEffect)
                    {
                        craftCompleteEffect.Init();
                    }

                    Animator animator = _completeEffectGameObject.GetComponent<Animator>();
                    if (animator)
                    {
                        animator.Play("WorkShopCraftAction");
                    }
                }
            });
        }
    }
}
