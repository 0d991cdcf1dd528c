/*
 * Rebuilds the spell power item list: items are fetched once and cached, then each gets a
 * ResourceItem with use and buy-and-use handlers, added in descending value order after a 3-unit
 * spacer, with its image load deferred.
 */
using System;
using DictionaryInfo;
using UnityEngine;

namespace Veltelix
{
    public class HeroSpellPowerItemsPanel : global::HeroSpellPowerItemsPanel
    {
        protected override void FillList()
        {
            if (_itemList == null)
            {
                _itemList = GetSpellPowerItems();
            }

            _scroll.CleanChilds();

            // Subtracting it1 from it2 sorts descending; values 5 and 20 give 15 for it1=5, so 20
            // comes first.
            _itemList.Sort((it1, it2) => it2.Value - it1.Value);

            for (int i = 0; i < _itemList.Count; i++)
            {
                var item = _itemList[i];
                var itemBlock = new ResourceItem("GameItem");

                itemBlock.SetItem(item);
                itemBlock.UseClick += ItemOnUseClick;
                itemBlock.BuyAndUseOverrideCommand += ItemOnBuyAndUseClick;

                _scroll.AddChild<SpacingControl>(new SpacingControl(0, 3));
                _scroll.AddChild<ResourceItem>(itemBlock);

                // Image loading is handed to Helper.WaitFrame with 5 instead of running inside the
                // loop.
                Helper.WaitFrame(5, itemBlock.LoadImage);
            }
        }
    }
}
