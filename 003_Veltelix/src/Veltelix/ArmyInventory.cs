/*
 * Holds layout constants for army base blocks and computes a block's preferred size from the
 * bounds of its content widgets plus fixed padding and the hero block height.
 */
using Data;
using UnityEngine;

namespace Veltelix
{
    public class ArmyBaseBlockConst
    {
        public const int CollumnsCount = 4;
        public const int HeroHeight = 266;
        public const int NoHeroHeight = 168;
        public const int NoHeroInfoHeight = 168;
    }

    public class ArmyBaseBlockHelper : IArmyBaseBlockHelper
    {
        public Point GetPreferableSize(ArmyBaseBlock block)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(block.ContentTransform);
            // Width is fixed at 740; height is content height plus 150 plus HeroBlockHeight, e.g.
            // content 300 tall with a hero block of 266 gives 716.
            Point preferableSize = new Point(Mathf.RoundToInt(740f), Mathf.RoundToInt(b.size.y + 150f + block.HeroBlockHeight), 0);
            return preferableSize;
        }
    }
}
