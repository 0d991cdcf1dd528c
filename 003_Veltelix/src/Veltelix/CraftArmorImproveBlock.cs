/*
 * Adjusts the armor craft-improve block: its size follows the percentage block's height, the
 * inventory check compares armor count with the city limit and can open the extend-inventory
 * dialog, and the hint is a craft hint registered on the percentage block.
 */
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;
using UnityEngine;
namespace Veltelix
{
    public class CraftArmorImproveBlock : global::CraftArmorImproveBlock
    {
        private int _height;

        public CraftArmorImproveBlock(DictionaryInfo.Armor armor) : base(armor) {}

        public override Point PreferableSize
        {
            get
            {
                // Without a percentage block the last computed height is reused, which is 0 before
                // any computation; a child 200 tall gives 391.
                if (_percentageBlock != null)
                {
                    _height = _percentageBlock.PreferableSize.Y + 136 + 55;
                }
                return new Point(738, _height);
            }
        }

        protected override bool IsInventoryFull
        {
            get
            {
                // Full when MaxArmors is at most the armor count minus this armor's simple price
                // entries; reading the property opens the extend-inventory dialog as a side
                // effect.
                if (CoreBase.Game.User.CurrentCity.MaxArmors <=
                    ((CoreBase.Game.User.Armor.Count - _armor.ArmorSimplePrices.Count)))
                {
                    PanelManager.OpenExtendInventoryDialog();
                    return true;
                }
                return false;
            }
        }

        protected override void InitHint()
        {
            // The hint is created under the great-grandparent's instance, so the block must be
            // nested three levels deep when this runs.
            _hint = new CraftHintControl(Parent.Parent.Parent.Instance, 50);
            _percentageBlock.Hint.Register(_hint, GetHintParent(), OnClickTarget, null);
            _hint.UpdateEvents();
        }
    }
}
