/*
 * Battle report block for one side's units that computes its preferred size once and caches it.
 */
using Data;
using UnityEngine;

namespace Veltelix
{
    public class ReportMailUserUnitsBattle : global::ReportMailUserUnitsBattle
    {
        private Point _preferableSize;

        public ReportMailUserUnitsBattle(bool attacker, int lineCount = 3, bool unitViewIsSimple = true) : 
            base(attacker, lineCount, unitViewIsSimple)
        {}


        public override Point PreferableSize
        {
            get
            {
                // A default Point marks the cache as empty, so a computed default size is
                // recomputed on each read; height is rows times item height plus extra, e.g. 3
                // rows of 40 plus 20 gives 140.
                if (_preferableSize != default(Point)) return _preferableSize;

                return _preferableSize = new Point(GetBaseWidth(),
                    GetChildsCount<HorizontalLayout>()*GetItemHeight() + GetAdditionalHeight());
            }
        }
    }
}
