/*
 * An armor entry in the craft list whose height follows its information block.
 */
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;

namespace Veltelix {
public class CraftArmorItem : global::CraftArmorItem
{
    private int _informationHeight;

    public CraftArmorItem(DictionaryInfo.Armor armor, CraftHintControl hint)
        : base(armor, hint)
    {
    }

    public override Point PreferableSize
    {
        get
        {
            // The last measured height is kept, so a missing block reuses it. Before any
            // measurement the height is 0 and the size is (738, 10); a 200-high block gives (738,
            // 210).
            if (_informationBlock != null)
                _informationHeight = _informationBlock.PreferableSize.Y;
            return new Point(738, _informationHeight + 10);
        }
    }
}
}
